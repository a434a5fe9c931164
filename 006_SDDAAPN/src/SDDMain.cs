/*
 * Main window of a configuration tool that writes LED driver settings over a serial port, or
 * stores them in and loads them from INI files. The series and model lists come from the LEDDriver
 * and LEDModel tables, and choosing a model fills the current list from that model's rated value.
 * Editing the current, the percentage spinner and the PWM combo feeds ReadData, which turns them
 * into the byte values that WriteSettings sends as a fixed sequence of commands. A 20 ms timer,
 * started on load and again when the port changes, probes the device once to decide whether
 * offline mode may be enabled. Serial work runs inside CommunicationTip or FormOffline dialogs,
 * while the main form stays disabled until one of them closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Threading;
using System.Globalization;
using DALRIVIK.ClassLib;
using CommonClass = DALRIVIK.ClassLib;
using ClassRorWINI = CommonControl.ClassRorWINI;
using ClassFileSaveTimer = CommonControl.ClassRorWINI;

namespace SDD_AAPN
{
    public class SDDMain : Form
    {
        /// <summary>
        /// Serial link shared by the write sequence and the offline probe; each of them reopens it
        /// with Setcom before use and closes it afterwards.
        /// </summary>
        communication.Comport modPort = new communication.Comport();
        CommonDB.CommonDBDao commdbDao = new CommonDB.CommonDBDao();
       
        /// <summary>
        /// Progress dialog for the current write; a new one is created on every write, and
        /// WriteSettings updates its progress bar through Invoke.
        /// </summary>
        CommunicationTip writeState=new CommunicationTip();

        FormOffline Writeoffline = new FormOffline();
        /// <summary>
        /// Fractions of the model's rated current shown in the current list, from 100% down to 50%
        /// in 10% steps; index 0 must stay 1 because Items[0] is used as the upper limit.
        /// </summary>
        private double[] LoadCur = { 1, 0.9, 0.8, 0.7, 0.6, 0.5 };
        private XmlDocument _xmlDoc;
        private string _localXmlName = "UpdateSet.xml";

        /// <summary>
        /// Stays "0" when UpdateSet.xml cannot be read; otherwise it holds " Version.DatabaseVer"
        /// and is appended to the window title.
        /// </summary>
        private string version = "0";
        /// <summary>
        /// Last reply byte from WritetoDriver; any value other than 0x55 makes a write step fail.
        /// </summary>
        byte RtnData;
        /// <summary>
        /// Set only through the CheckOffLine handler; it chooses the command set in WriteSettings
        /// and the closing frame in WriteState_Task.
        /// </summary>
        bool IsOffLine;
        /// <summary>
        /// Error text shared by WriteSettings and WriteState_Task; an empty string counts as
        /// success, and it is also passed by ref into each WritetoDriver call.
        /// </summary>
        string Errstr = string.Empty;
        /// <summary>
        /// True until the first timer tick, so that setting the port text during load does not
        /// start the timer a second time.
        /// </summary>
        bool IsRunOnce;

        string IsOpenAux = "1";

        /// <summary>
        /// Used by ReadData to scale the max setting; keeps 9 until GetAuxAndMaxDimValue reads a
        /// row for the selected series.
        /// </summary>
        double MaxDimValue = 9;

        ToolTip tooltip = new ToolTip();

        /// <summary>
        /// Guard set by comboMaxCur_TextChanged while it updates the spinner, so
        /// numericUpDownMaxCur_ValueChanged does not write the text back.
        /// </summary>
        bool IsEnter;

        /// <summary>
        /// Computed by ReadData and sent by WriteSettings as two hex digits; it must be refreshed
        /// by ReadData before each write.
        /// </summary>
        double gMaxSet;
        double gCaldata;
        /// <summary>
        /// "00" for PWM logic "+" and "FF" for "-", set by ReadData.
        /// </summary>
        string gPwm = "0";

        public SDDMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load order matters: ports and series are filled first (selecting a series cascades into
        /// the model and current lists), then the version is appended to the title, and the timer
        /// is enabled last so the probe runs after the form is shown.
        /// </summary>
        private void SDDMain_Load(object sender, EventArgs e)
        {
            IsRunOnce = true;
            Init();
            GetRegfile();
            GetLEDSeries();
            GetVersion();
            this.Text += version;
            // Factory mode is chosen when GlobalClass.ISClient equals "-factory" in any letter
            // case.
            if (GlobalClass.ISClient.ToUpper() == "-FACTORY")
            {
                InitfactroyControl();
            }
            Application.DoEvents();
            tm.Enabled = true;
        }

        /// <summary>
        /// Reads each "file" node of UpdateSet.xml from the startup folder; when there are several
        /// nodes, only the last one's values remain. Any load or parse error leaves version as it
        /// was.
        /// </summary>
        private void GetVersion()
        {
            _xmlDoc = new XmlDocument();

            try
            {
                _xmlDoc.Load(Application.StartupPath + "\\" + _localXmlName);

                XmlNodeList xmlFileList = _xmlDoc.SelectNodes("//file");

                foreach (XmlNode xmlNode in xmlFileList)
                {
                    version = " " + xmlNode.SelectSingleNode("Version").InnerText;
                    version = version + "." + xmlNode.SelectSingleNode("DatabaseVer").InnerText;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Disables every top-level control, and with it everything inside those controls, then
        /// re-enables only language, port refresh, port, read-CFG, write and offline controls.
        /// </summary>
        private void InitfactroyControl()
        {
            foreach (Control c in this.Controls)
            {
                c.Enabled = false;
            }
            btnChinese.Enabled = true;
            label7.Enabled = true;
            comboBoxPort.Enabled = true;
            btnReadCFG.Enabled = true;
            btnWriteDriver.Enabled = true;
            CheckOffLine.Enabled = true;
        }

        private void Init()
        {
            comboBoxPWM.Text = "+";
        }

        /// <summary>
        /// Fills the port list from the value names under HKLM\HARDWARE\DEVICEMAP\SERIALCOMM,
        /// keeping only those whose name from the ninth character on contains "VCP" in any case.
        /// </summary>
        private void GetRegfile()
        {
            try
            {
                Microsoft.Win32.RegistryKey bb;
                Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
                bb = hklm.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM");
                string[] COMList = bb.GetValueNames();
                for (int i = 0; i < COMList.Length; i++)  // Main (For) Loop
                {
                    // A value name shorter than 8 characters throws here; the empty catch then
                    // ends the scan and keeps the ports already added.
                    if (COMList[i].Substring(8).ToUpper().Contains("VCP"))
                    {
                        string comname = (string)bb.GetValue(COMList[i]);
                        comboBoxPort.Items.Add(comname);
                    }
                }
                bb.Close();
                if (comboBoxPort.Items.Count > 0)
                {
                    // Setting the text fires the port combo's TextChanged, but during load
                    // IsRunOnce blocks the timer restart.
                    comboBoxPort.Text = comboBoxPort.Items[0].ToString();
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Lists every enabled driver series; selecting the first one fires
        /// comSeries_SelectedIndexChanged, which loads models and limits for it.
        /// </summary>
        private void GetLEDSeries()
        {
            try
            {
                commdbDao = new CommonDB.CommonDBDao();
                string sql = "select *from LEDDriver where IsEnable='1'";
                DataTable datatable = commdbDao.GetDataTable(sql);
                if (datatable.Rows.Count > 0)
                {
                    for (int i = 0; i < datatable.Rows.Count; i++)
                    {
                        comSeries.Items.Add(datatable.Rows[i]["LEDDriver"]);
                    }
                    comSeries.Text = comSeries.Items[0].ToString();
                }
                else
                {
                    MessageBox.Show(CommonClass.TransCtr.Translate("Data is null!"));
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Models must be loaded before the limits; focus then moves to label4 so the combo does
        /// not keep keyboard focus.
        /// </summary>
        private void comSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetLEDModel();
            GetAuxAndMaxDimValue();
            label4.Focus();
        }
        /// <summary>
        /// Reads the selected series' IsAUX, MaxDimValue and IsPWM columns. The PWM combo is
        /// enabled only when IsPWM is "1", and any conversion error leaves the earlier values in
        /// place.
        /// </summary>
        private void GetAuxAndMaxDimValue()
        {
            try
            {
                string ispwm = "";
                commdbDao = new CommonDB.CommonDBDao();
                string sql = "select * from LEDDriver where LEDDriver='" + comSeries.Text.Replace("'", "''") + "'";
                DataTable datatable = commdbDao.GetDataTable(sql);
                if (datatable.Rows.Count > 0)
                {
                    IsOpenAux = datatable.Rows[0]["IsAUX"].ToString();
                    MaxDimValue = Convert.ToDouble(datatable.Rows[0]["MaxDimValue"].ToString());
                    ispwm = datatable.Rows[0]["IsPWM"].ToString();
                    if (ispwm == "1")
                    {
                        comboBoxPWM.Enabled = true;
                    }
                    else
                    {
                        comboBoxPWM.Enabled = false;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reloads the model list for the selected series. When no rows match, the old items are
        /// not cleared. Setting comModel.Text selects the first model and so rebuilds the current
        /// list.
        /// </summary>
        private void GetLEDModel()
        {
            commdbDao = new CommonDB.CommonDBDao();
            string sql = "select * from LEDModel where LEDDriver='" + comSeries.Text.Replace("'", "''") + "'";
            DataTable datatable = commdbDao.GetDataTable(sql);
            if (datatable.Rows.Count > 0)
            {
                comModel.Items.Clear();
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    comModel.Items.Add(datatable.Rows[i]["LEDModel"]);
                }
                comModel.Text = comModel.Items[0].ToString();
            }
        }

        private void comModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboMaxCur.Items.Clear();
            string curstr = "";
            double MaxCur = Convert.ToDouble(GetMaxCur()) / 100;
            for (int i = 0; i < LoadCur.Length; i++)
            {
                curstr = (MaxCur * LoadCur[i]).ToString();
                comboMaxCur.Items.Add(curstr);
            }
            comboMaxCur.Text = comboMaxCur.Items[0].ToString();
            label4.Focus();
        }

        /// <summary>
        /// Returns the LEDModelValue of the first row matching the selected model, or an empty
        /// string when none match.
        /// </summary>
        private string GetMaxCur()
        {
            string maxcurstr = "";
            commdbDao = new CommonDB.CommonDBDao();
            string sql = "select * from LEDModel where LEDModel='" + comModel.Text.Replace("'", "''") + "'";
            DataTable datatable = commdbDao.GetDataTable(sql);
            if (datatable.Rows.Count > 0)
            {
                maxcurstr = datatable.Rows[0]["LEDModelValue"].ToString();
            }
            return maxcurstr;
        }

        private void btnSaveCFG_Click(object sender, EventArgs e)
        {
            SaveFileDialog Savefile = new SaveFileDialog();
            Savefile.Title = CommonClass.TransCtr.Translate("Please choose a path");
            Savefile.FileName = "Default";
            Savefile.Filter = "(*.ini)|*.ini";
            if (Savefile.ShowDialog() == DialogResult.OK)
            {
                SaveInIFile(Savefile.FileName);
            }
        }

        /// <summary>
        /// Writes four keys to section BasSetting; PWM "-" is stored as "2" and anything else as
        /// "1".
        /// </summary>
        private void SaveInIFile(string FileName)
        {
            ClassRorWINI.WritePrivateProfileString("BasSetting", "Series", comSeries.Text, FileName);

            ClassRorWINI.WritePrivateProfileString("BasSetting", "Model", comModel.Text, FileName);
            string pwmstr = "1";
            if (comboBoxPWM.Text == "-")
            {
                pwmstr = "2";
            }
            ClassRorWINI.WritePrivateProfileString("BasSetting", "PWM logic", pwmstr, FileName);

            ClassRorWINI.WritePrivateProfileString("BasSetting", "Desired current", comboMaxCur.Text, FileName);

        }

        private void btnReadCFG_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofile = new OpenFileDialog();
            ofile.Title = CommonClass.TransCtr.Translate("Please choose a file");
            ofile.FileName = "Default";
            ofile.Filter = "(*.ini)|*.ini";
            if (ofile.ShowDialog() == DialogResult.OK)
            {
                Update(ofile.FileName);
            }
        }
        /// <summary>
        /// Loads an INI written by SaveInIFile. Series and model are chosen first because choosing
        /// them rebuilds the current list, which the saved current then overrides. A PWM value
        /// other than "1", including a missing key, selects "-".
        /// </summary>
        private void Update(string FileName)
        {
            string SeriesStr = ClassFileSaveTimer.INIGetStringValue(FileName, "BasSetting", "Series", null);
            string ModelStr = ClassFileSaveTimer.INIGetStringValue(FileName, "BasSetting", "Model", null);
            SelectSeriesModel(SeriesStr, ModelStr);

            string pwmstr = ClassFileSaveTimer.INIGetStringValue(FileName, "BasSetting", "PWM logic", null);
            if (pwmstr == "1")
            {
                comboBoxPWM.Text = "+";
            }
            else
            {
                comboBoxPWM.Text = "-";
            }
            string MaxCur = ClassFileSaveTimer.INIGetStringValue(FileName, "BasSetting", "Desired current", null);
            if (MaxCur != null)
            {
                comboMaxCur.Text = MaxCur;
            }
        }

        /// <summary>
        /// An exact series name selects both names directly. Otherwise it looks for a series item
        /// containing the first 8 non-space characters of the saved name, and a model whose
        /// characters 8 to 10 match the saved model's.
        /// </summary>
        private void SelectSeriesModel(string Series, string Model)
        {
            try
            {
                if (!comSeries.Items.Contains(Series))
                {
                    for (int i = 0; i < comSeries.Items.Count; i++)
                    {
                        if (comSeries.Items[i].ToString().Contains(Series.Replace(" ", "").Substring(0, 8)))
                        {
                            // This selection fires comSeries_SelectedIndexChanged, which
                            // repopulates comModel before the loop below searches it.
                            comSeries.Text = comSeries.Items[i].ToString();
                            for (int j = 0; j < comModel.Items.Count; j++)
                            {
                                if (comModel.Items[j].ToString().Substring(8, 3) == Model.Replace(" ", "").Substring(8, 3))
                                {
                                    comModel.Text = comModel.Items[j].ToString();
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    comSeries.Text = Series;
                    comModel.Text = Model;
                }
            }
            catch
            {
                // Too short or null names throw inside the matching, and the code falls back to
                // the first series and model.
                comSeries.Text = comSeries.Items[0].ToString();
                comModel.Text = comModel.Items[0].ToString();
            }
        }

        /// <summary>
        /// Switches TransCtr and the UI culture according to the button's current caption, then
        /// reloads resources. That resets the title and the write button text, so both are set
        /// again afterwards.
        /// </summary>
        private void btnChinese_Click(object sender, EventArgs e)
        {
            if (btnChinese.Text == "中文界面")
            {
                CommonClass.TransCtr.IsEnglish = false;
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");//当前用户界面文化，可以决定资源文件的加载
            }
            else
            {
                CommonClass.TransCtr.IsEnglish = true;
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("");//当前用户界面文化，可以决定资源文件的加载
            }
            ApplyResource();
            if (IsOffLine)
            {
                btnWriteDriver.Text = CommonClass.TransCtr.Translate("Write Programmer");
            }
            else
            {
                btnWriteDriver.Text = CommonClass.TransCtr.Translate("Program");
            }
            this.Text += version;
        }

        /// <summary>
        /// Reapplies localized resources to top-level controls, to the direct children of group
        /// boxes only, and finally to the form itself.
        /// </summary>
        private void ApplyResource()
        {
            ComponentResourceManager CR = new ComponentResourceManager(typeof(SDDMain));
            foreach (Control ctl in this.Controls)
            {
                CR.ApplyResources(ctl, ctl.Name);
                if (ctl is GroupBox)
                {
                    foreach (Control CON in ctl.Controls)
                    {
                        CR.ApplyResources(CON, CON.Name);
                    }
                }
            }
            CR.ApplyResources(this, "$this");
        }

        /// <summary>
        /// Wired to the port combo's TextChanged; after the first probe, any port change re-enables
        /// the timer so the offline probe runs again on the new port.
        /// </summary>
        private void comboBoxPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsRunOnce)
            {
                tm.Enabled = true;
            }
        }

        /// <summary>
        /// ReadData returns "0" only when the entered current is within the model's rating and all
        /// parsing succeeded. The port is reopened before the progress dialog starts, and the form
        /// stays disabled until that dialog's Closing handler runs.
        /// </summary>
        private void btnWriteDriver_Click(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxPort.Text == "")
                {
                    MessageBox.Show(CommonClass.TransCtr.Translate("No serial port found. Please close the software and reopen again with programmer connected to the computer."), "Tip", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    return;
                }
                string str = ReadData();
                if (str == "0")
                {
                    modPort.Close_port();
                    modPort.Setcom(comboBoxPort.Text.Replace(" ", ""), 1, 8, 1);

                    this.Enabled = false;
                    writeState = new CommunicationTip();
                    writeState.Task += new GlobalClass.FormStateEventDelegate(WriteState_Task);
                    writeState.Closing += new System.ComponentModel.CancelEventHandler(this.readState_Closing);
                    writeState.Come();
                    writeState.DoTask();
                }
                else
                {
                    MessageBox.Show(CommonClass.TransCtr.Translate("The Max Value out of range!"));
                    return;
                }

            }
            catch
            {
                MessageBox.Show(CommonClass.TransCtr.Translate("Invalid input"));
            }
        }

        /// <summary>
        /// Runs the write sequence and then sends a closing frame that depends on mode and outcome.
        /// After a one-second pause it fills the progress bar, closes the dialog and shows
        /// FormResult with the error text.
        /// </summary>
        private void WriteState_Task()
        {
            try
            {
                Errstr = string.Empty;
                WriteSettings();
            }
            catch
            {

                Errstr = CommonClass.TransCtr.Translate("Response error(Product)");
            }
            if (Errstr == "")
            {
                if (IsOffLine)
                {
                    modPort.EndOffLineFarme();
                }
                else
                {
                    modPort.EndLineFarme();
                }
            }
            else
            {
                modPort.ErrorEndFrame();
            }
            modPort.Close_port();
            Thread.Sleep(1000);
            this.Invoke(new ThreadStart(delegate()
            {
                writeState.SetUpdateProBar(100, false);
            }));
            this.Invoke(new ThreadStart(delegate()
            {
                writeState.Close();
                FormResult form = new FormResult(Errstr, winState.wr);
                form.ShowDialog();
            }));
        }

        /// <summary>
        /// Sends commands in a fixed order: two setup commands (offline "21"/"02" then "F3"/"02",
        /// online "21"/"01" then "21"/"02"), then PWM, then the max value. The first reply other
        /// than 0x55, or a non-empty Errstr, stops the sequence, and Errstr names the failed step.
        /// </summary>
        private void WriteSettings()
        {
            if (IsOffLine)
            {
                RtnData = modPort.WritetoDriver("21", 0, "02", ref Errstr);
                if (RtnData != 0x55 || Errstr != "")
                {
                    Errstr = CommonClass.TransCtr.Translate("Response error(Product)");
                    return;
                }
                else
                {
                    this.Invoke(new ThreadStart(delegate()
                    {
                        writeState.SetUpdateProBar(20, false);
                    }));
                }
                RtnData = modPort.WritetoDriver("F3", 0, "02", ref Errstr);
                if (RtnData != 0x55 || Errstr != "")
                {
                    Errstr = CommonClass.TransCtr.Translate("Response error(Product)");
                    return;
                }
                else
                {
                    this.Invoke(new ThreadStart(delegate()
                    {
                        writeState.SetUpdateProBar(20, false);
                    }));
                }
            }
            if (!IsOffLine)
            {
                RtnData = modPort.WritetoDriver("21", 0, "01", ref Errstr);
                if (RtnData != 0x55 || Errstr != "")
                {
                    Errstr = CommonClass.TransCtr.Translate("Response error(Product)");
                    return;
                }
                else
                {
                    this.Invoke(new ThreadStart(delegate()
                    {
                        writeState.SetUpdateProBar(20, false);
                    }));
                }
                RtnData = modPort.WritetoDriver("21", 0, "02", ref Errstr);
                if (RtnData != 0x55 || Errstr != "")
                {
                    Errstr = CommonClass.TransCtr.Translate("Response error(Product)");
                    return;
                }
                else
                {
                    this.Invoke(new ThreadStart(delegate()
                    {
                        writeState.SetUpdateProBar(20, false);
                    }));
                }
            }
            if (IsOffLine)
            {
                RtnData = modPort.WritetoDriver("F3", 0x04, gPwm, ref Errstr);
            }
            else
            {
                RtnData = modPort.WritetoDriver("27", 0, gPwm, ref Errstr);
            }
            if (RtnData != 0x55 || Errstr != "")
            {
                Errstr = CommonClass.TransCtr.Translate("Response error(PWM)");
                return;
            }
            else
            {
                this.Invoke(new ThreadStart(delegate()
                {
                    writeState.SetUpdateProBar(30, false);
                }));
            }
            if (IsOffLine)
            {
                // gMaxSet becomes upper-case hex padded to two digits, for example 230 gives "E6"
                // and 10 gives "0A".
                RtnData = modPort.WritetoDriver("F3", 0x05, ((int)gMaxSet).ToString("X").PadLeft(2, '0'), ref Errstr);
            }
            else
            {
                RtnData = modPort.WritetoDriver("23", 0, ((int)gMaxSet).ToString("X").PadLeft(2, '0'), ref Errstr);
            }
            if (RtnData != 0x55 || Errstr != "")
            {
                Errstr = CommonClass.TransCtr.Translate("Response error(Max Value)");
                return;
            }
            else
            {
                this.Invoke(new ThreadStart(delegate()
                {
                    writeState.SetUpdateProBar(30, false);
                }));
            }
        }

        /// <summary>
        /// Shared Closing handler of both task dialogs; it re-enables the main form.
        /// </summary>
        private void readState_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Model text characters 8 to 10 give the rated current in hundredths. With MaxDimValue 9,
        /// m_MaxFrame is ceil(229.5) = 230. A rating of "070" with 0.35 entered gives 50%, and
        /// ceil(40*205/90 + 25) = 117. At 100% the result is 230 = m_MaxFrame. Returns "1" when the
        /// entry exceeds the rating or when any parse fails.
        /// </summary>
        private string ReadData()
        {
            try
            {
                string outFlag = "0";
                double m_MaxFrame = 0;
                m_MaxFrame = Math.Ceiling(MaxDimValue / 10 * 255);
                outFlag = "0";
                string maxcurstr = comModel.Text.Substring(8, 3);
                double maxcur = Convert.ToDouble(maxcurstr) / 100;
                double nowmaxcur = Convert.ToDouble(comboMaxCur.Text);
                if (nowmaxcur > maxcur)
                {
                    outFlag = "1";
                }
                gMaxSet = Math.Ceiling(((nowmaxcur / maxcur * 100 - 10) * (m_MaxFrame - 25) / 90) + 25);
                gCaldata = Math.Ceiling(70 * (m_MaxFrame - 25) / 90 + 25);
                if (comboBoxPWM.Text == "+")
                {
                    gPwm = "00";
                }
                else
                {
                    gPwm = "FF";
                }
                return outFlag;
            }
            catch
            {
                return "1";
            }
        }

        /// <summary>
        /// Turning offline mode on needs a Yes in the confirmation box; answering No unchecks the
        /// box again, which re-enters this handler with Checked false.
        /// </summary>
        private void CheckOffLine_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckOffLine.Checked)
            {
                DialogResult Result = MessageBox.Show(CommonClass.TransCtr.Translate("Enable the offline mode!!!"), CommonClass.TransCtr.Translate("Message"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (Result == DialogResult.Yes)
                {
                    IsOffLine = true;
                    btnWriteDriver.Text = CommonClass.TransCtr.Translate("Write Programmer");
                }
                else
                {
                    CheckOffLine.Checked = false;
                }
            }
            else
            {
                IsOffLine = false;
                btnWriteDriver.Text = CommonClass.TransCtr.Translate("Program");
            }
        }

        /// <summary>
        /// Rescans the registry for ports. Changing the text can start a new probe through the
        /// TextChanged handler.
        /// </summary>
        private void label7_Click(object sender, EventArgs e)
        {
            comboBoxPort.Items.Clear();
            GetRegfile();
            if (comboBoxPort.Items.Count > 0)
            {
                comboBoxPort.Text = comboBoxPort.Items[0].ToString();
            }
        }

        private void label7_MouseHover(object sender, EventArgs e)
        {
            tooltip.Show(CommonClass.TransCtr.Translate("Refresh the serial port"), label7);
        }

        /// <summary>
        /// One-shot probe: the timer turns itself off and clears IsRunOnce, then it is skipped when
        /// no port is selected. Otherwise it resets offline mode, disables the form and runs
        /// OfflineState_Task inside FormOffline.
        /// </summary>
        private void tm_Tick(object sender, EventArgs e)
        {
            IsRunOnce = false;
            tm.Enabled = false;
            if (comboBoxPort.Text == "")
            {
                return;
            }
            modPort.flag = true;
            modPort.Close_port();
            modPort.Setcom(comboBoxPort.Text.Replace(" ", ""), 1, 8, 1);
            CheckOffLine.Checked = false;
            this.Enabled = false;
            Writeoffline = new FormOffline();
            Writeoffline.Task += new GlobalClass.FormStateEventDelegate(OfflineState_Task);
            Writeoffline.Closing += new System.ComponentModel.CancelEventHandler(this.readState_Closing);
            Writeoffline.Come();
            Writeoffline.DoTask();
            return;
        }

        /// <summary>
        /// Sends "F0" and allows the offline checkbox only when the reply lies in 0xA0 to 0xAF. The
        /// local Errstr hides the field, so the probe never changes the write error text.
        /// </summary>
        private void OfflineState_Task()
        {
            string Errstr = "";
            byte rtn = modPort.WritetoDriver("F0", 0x00, "F0", ref Errstr);
            if (rtn >= 0xA0 && rtn <= 0xAF)
            {
                this.Invoke(new ThreadStart(delegate()
                {
                    CheckOffLine.Enabled = true;
                }));
            }
            else
            {
                this.Invoke(new ThreadStart(delegate()
                {
                    CheckOffLine.Enabled = false;
                }));
            }
            modPort.Close_port();
            this.Invoke(new ThreadStart(delegate()
            {
                modPort.flag = false;
                Writeoffline.Close();
            }));
        }

        /// <summary>
        /// Lets through only digits, backspace (code 8) and '.'; pasted text is still checked by
        /// TextChanged.
        /// </summary>
        private void comboMaxCur_KeyPress(object sender, KeyPressEventArgs e)
        {
            //不为数字  无小数点  无撤销键 无回车
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == 8 || e.KeyChar == '.')
            {
                e.Handled = false;  //接受按键
            }
            else
            {
                e.Handled = true;	//不接受
            }
        }

        /// <summary>
        /// Rejects text with more than one dot, for example "1.2.3" splits into three parts.
        /// </summary>
        private bool InputCombox(ComboBox Combox)
        {
            bool isok = true;
            if (Combox.Text.Contains("."))
            {
                string[] str = Combox.Text.Split('.');
                if (str.Length > 2)
                {
                    isok = false;
                }
            }
            return isok;
        }

        /// <summary>
        /// Validates the typed current, caps it at Items[0] and mirrors it as a rounded percentage
        /// into the spinner. With a max of 0.7, "0.35" gives (int)(50 + 0.5) = 50. Text such as
        /// ".5" becomes "0.5", which raises this handler again.
        /// </summary>
        private void comboMaxCur_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboMaxCur.Text == "")
                {
                    return;
                }
                if (!InputCombox(comboMaxCur))
                {
                    comboMaxCur.Text = "";
                    MessageBox.Show(CommonClass.TransCtr.Translate("Invalid input"));
                    return;
                }
                string[] str = comboMaxCur.Text.Split('.');
                if (str.Length > 1)
                {
                    if (str[0] == "" && str[1] == "")
                    {
                        return;
                    }
                    else if (str[0] == "" && str[1] != "")
                    {
                        comboMaxCur.Text = "0" + comboMaxCur.Text;
                    }
                }
                double MaxValue = Convert.ToDouble(comboMaxCur.Items[0].ToString());
                if (Convert.ToDouble(comboMaxCur.Text) > MaxValue)
                {
                    comboMaxCur.Text = MaxValue.ToString();
                }
                double dd = Convert.ToDouble(comboMaxCur.Text);
                int i = (int)(dd / MaxValue * 100 + 0.5);
                if (i < 0)
                {
                    i = 0;
                }
                else if (i > 100)
                {
                    i = 100;
                }
                IsEnter = true;
                numericUpDownMaxCur.Value = i;
                IsEnter = false;
            }
            catch
            {
                comboMaxCur.Text = "";
                MessageBox.Show(CommonClass.TransCtr.Translate("Invalid input"));
                return;
            }
            finally
            {
                // Keeps the caret at the end, because replacing Text moves it to the start.
                comboMaxCur.SelectionStart = comboMaxCur.Text.Length;
            }
        }

        private void btnSaveCFG_MouseHover(object sender, EventArgs e)
        {
            tooltip.Show(CommonClass.TransCtr.Translate("CFG is the configuration file that contains all programmable settings"),btnSaveCFG);
        }

        private void btnSaveCFG_MouseLeave(object sender, EventArgs e)
        {
            tooltip.Hide(btnSaveCFG);
        }

        private void comboBoxPWM_SelectedIndexChanged(object sender, EventArgs e)
        {
            label4.Focus();
        }

        private void comboMaxCur_SelectedIndexChanged(object sender, EventArgs e)
        {
            label4.Focus();
        }

        private void btnWriteDriver_MouseHover(object sender, EventArgs e)
        {
            if (IsOffLine)
            {
                tooltip.Show(CommonClass.TransCtr.Translate("Write to Programmer"), btnWriteDriver);
            }
        }

        private void btnWriteDriver_MouseLeave(object sender, EventArgs e)
        {
            tooltip.Hide(btnWriteDriver);
        }

        /// <summary>
        /// Opens the fixed web address through the shell.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.led-driver-vendor.example/");
        }

        private void pictureBox1_MouseHover(object sender, EventArgs e)
        {
            tooltip.Show("http://www.led-driver-vendor.example/", pictureBox1);
        }

        /// <summary>
        /// Turns the spinner percentage back into a current with three decimals, for example 50% of
        /// 0.7 gives "0.350". The new text raises TextChanged, and that handler sets IsEnter so it
        /// does not loop back here.
        /// </summary>
        private void numericUpDownMaxCur_ValueChanged(object sender, EventArgs e)
        {
            if (IsEnter)
            {
                return;
            }
            IsEnter = false;
            double MaxValue = Convert.ToDouble(comboMaxCur.Items[0].ToString());
            double ndd = Convert.ToDouble(numericUpDownMaxCur.Value) / 100;
            comboMaxCur.Text = string.Format("{0:N3}", MaxValue * ndd); ;
            label4.Focus();
        }

        private void btnReadCFG_MouseHover(object sender, EventArgs e)
        {
            tooltip.Show(CommonClass.TransCtr.Translate("CFG is the configuration file that contains all programmable settings"), btnReadCFG);
        }

        private void btnReadCFG_MouseLeave(object sender, EventArgs e)
        {
            tooltip.Hide(btnReadCFG);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comModel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnChinese;
        private System.Windows.Forms.Label label20;
        /// <summary>
        /// Editable list of currents; Items[0] is always the model's full rating and serves as the
        /// limit for edits.
        /// </summary>
        private System.Windows.Forms.ComboBox comboMaxCur;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxPWM;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnWriteDriver;
        private System.Windows.Forms.Button btnSaveCFG;
        private System.Windows.Forms.Button btnReadCFG;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.CheckBox CheckOffLine;
        private System.ServiceProcess.ServiceController serviceController1;
        /// <summary>
        /// 20 ms timer that fires tm_Tick once each time it is enabled.
        /// </summary>
        private System.Windows.Forms.Timer tm;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxCur;
        private System.Windows.Forms.ComboBox comSeries;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their events. The port combo's TextChanged goes to
        /// comboBoxPort_SelectedIndexChanged, and the spinner starts at 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SDDMain));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comModel = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnChinese = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.comboMaxCur = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxPWM = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnWriteDriver = new System.Windows.Forms.Button();
            this.btnSaveCFG = new System.Windows.Forms.Button();
            this.btnReadCFG = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.CheckOffLine = new System.Windows.Forms.CheckBox();
            this.serviceController1 = new System.ServiceProcess.ServiceController();
            this.tm = new System.Windows.Forms.Timer(this.components);
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.numericUpDownMaxCur = new System.Windows.Forms.NumericUpDown();
            this.comSeries = new System.Windows.Forms.ComboBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxCur)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comModel);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // comModel
            // 
            this.comModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comModel.FormattingEnabled = true;
            resources.ApplyResources(this.comModel, "comModel");
            this.comModel.Name = "comModel";
            this.comModel.SelectedIndexChanged += new System.EventHandler(this.comModel_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseHover += new System.EventHandler(this.pictureBox1_MouseHover);
            // 
            // btnChinese
            // 
            resources.ApplyResources(this.btnChinese, "btnChinese");
            this.btnChinese.Name = "btnChinese";
            this.btnChinese.UseVisualStyleBackColor = true;
            this.btnChinese.Click += new System.EventHandler(this.btnChinese_Click);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // comboMaxCur
            // 
            this.comboMaxCur.FormattingEnabled = true;
            resources.ApplyResources(this.comboMaxCur, "comboMaxCur");
            this.comboMaxCur.Name = "comboMaxCur";
            this.comboMaxCur.SelectedIndexChanged += new System.EventHandler(this.comboMaxCur_SelectedIndexChanged);
            this.comboMaxCur.TextChanged += new System.EventHandler(this.comboMaxCur_TextChanged);
            this.comboMaxCur.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboMaxCur_KeyPress);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxPWM
            // 
            this.comboBoxPWM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxPWM, "comboBoxPWM");
            this.comboBoxPWM.FormattingEnabled = true;
            this.comboBoxPWM.Items.AddRange(new object[] {
            resources.GetString("comboBoxPWM.Items"),
            resources.GetString("comboBoxPWM.Items1")});
            this.comboBoxPWM.Name = "comboBoxPWM";
            this.comboBoxPWM.SelectedIndexChanged += new System.EventHandler(this.comboBoxPWM_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnWriteDriver
            // 
            resources.ApplyResources(this.btnWriteDriver, "btnWriteDriver");
            this.btnWriteDriver.Name = "btnWriteDriver";
            this.btnWriteDriver.UseVisualStyleBackColor = true;
            this.btnWriteDriver.Click += new System.EventHandler(this.btnWriteDriver_Click);
            this.btnWriteDriver.MouseLeave += new System.EventHandler(this.btnWriteDriver_MouseLeave);
            this.btnWriteDriver.MouseHover += new System.EventHandler(this.btnWriteDriver_MouseHover);
            // 
            // btnSaveCFG
            // 
            resources.ApplyResources(this.btnSaveCFG, "btnSaveCFG");
            this.btnSaveCFG.Name = "btnSaveCFG";
            this.btnSaveCFG.UseVisualStyleBackColor = true;
            this.btnSaveCFG.Click += new System.EventHandler(this.btnSaveCFG_Click);
            this.btnSaveCFG.MouseLeave += new System.EventHandler(this.btnSaveCFG_MouseLeave);
            this.btnSaveCFG.MouseHover += new System.EventHandler(this.btnSaveCFG_MouseHover);
            // 
            // btnReadCFG
            // 
            resources.ApplyResources(this.btnReadCFG, "btnReadCFG");
            this.btnReadCFG.Name = "btnReadCFG";
            this.btnReadCFG.UseVisualStyleBackColor = true;
            this.btnReadCFG.Click += new System.EventHandler(this.btnReadCFG_Click);
            this.btnReadCFG.MouseLeave += new System.EventHandler(this.btnReadCFG_MouseLeave);
            this.btnReadCFG.MouseHover += new System.EventHandler(this.btnReadCFG_MouseHover);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // CheckOffLine
            // 
            resources.ApplyResources(this.CheckOffLine, "CheckOffLine");
            this.CheckOffLine.Name = "CheckOffLine";
            this.CheckOffLine.UseVisualStyleBackColor = true;
            this.CheckOffLine.CheckedChanged += new System.EventHandler(this.CheckOffLine_CheckedChanged);
            // 
            // tm
            // 
            this.tm.Interval = 20;
            this.tm.Tick += new System.EventHandler(this.tm_Tick);
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPort, "comboBoxPort");
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.TextChanged += new System.EventHandler(this.comboBoxPort_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.Click += new System.EventHandler(this.label7_Click);
            this.label7.MouseHover += new System.EventHandler(this.label7_MouseHover);
            // 
            // numericUpDownMaxCur
            // 
            resources.ApplyResources(this.numericUpDownMaxCur, "numericUpDownMaxCur");
            this.numericUpDownMaxCur.Name = "numericUpDownMaxCur";
            this.numericUpDownMaxCur.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDownMaxCur.ValueChanged += new System.EventHandler(this.numericUpDownMaxCur_ValueChanged);
            // 
            // comSeries
            // 
            this.comSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comSeries.FormattingEnabled = true;
            resources.ApplyResources(this.comSeries, "comSeries");
            this.comSeries.Name = "comSeries";
            this.comSeries.SelectedIndexChanged += new System.EventHandler(this.comSeries_SelectedIndexChanged);
            // 
            // SDDMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.comSeries);
            this.Controls.Add(this.numericUpDownMaxCur);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboMaxCur);
            this.Controls.Add(this.btnWriteDriver);
            this.Controls.Add(this.CheckOffLine);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnSaveCFG);
            this.Controls.Add(this.btnReadCFG);
            this.Controls.Add(this.comboBoxPWM);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnChinese);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SDDMain";
            this.Load += new System.EventHandler(this.SDDMain_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxCur)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}

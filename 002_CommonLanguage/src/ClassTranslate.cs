/*
 * Translates the visible text of WinForms forms and user controls using resources embedded in this
 * assembly, according to the global LanguageVotflag. fnMultiLanguageInit gets a resource file name
 * from the control's Name through GetMulFormName. It then walks a fixed depth of child controls,
 * menu items and tool strip items, passing each Text through BottomTranslate. BottomTranslate
 * gives back the original text on a miss or an exception, so captions it cannot translate keep
 * their text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Reflection;


using System.Resources;
using System.Globalization;

namespace Common.Language
{
    public static class ClassTranslate
    {
        //默认语言，语言标识：1.英文 0.中文 2.土耳其 3.德国
        public static int LanguageVotflag = 0;


        #region 根据当前语言进行初始化
        /// <summary>
        /// Reaches these levels only: form controls, GroupBox children, tab pages and their
        /// children, menu items with one drop-down level, Panel children with their ToolStrip
        /// items, ToolStrip items, and direct children of any other control; deeper nesting keeps
        /// its text.
        /// </summary>
        public static void fnMultiLanguageInit(Form fMul)
        {
            string strFormName = GetMulFormName(fMul);

            //改变form本身
            fMul.Text = BottomTranslate(strFormName, fMul.Text);

            //改变form上的control
            foreach (Control c in fMul.Controls)
            {
                c.Text = BottomTranslate(strFormName, c.Text);
                //判断该Control是不是在Group里面
                if (c is GroupBox)
                {
                    foreach (Control c1 in c.Controls)
                    {
                        c1.Text = BottomTranslate(strFormName, c1.Text);
                    }
                    // Without continue, the final else would translate the group's children a
                    // second time.
                    continue;
                }
                else if(c is  TabControl)
                {
                    foreach (Control c1 in c.Controls)
                    {
                        c1.Text = BottomTranslate(strFormName, c1.Text);
                        if ((c1 is GroupBox)||(c1 is TabPage))
                        {
                            foreach (Control c2 in c1.Controls)
                            {
                                c2.Text = BottomTranslate(strFormName, c2.Text);
                            }
                        }
                    }
                    // Skipping ahead keeps the final else from translating the tab pages again.
                    continue;
                }
                //菜单item
                if (c is MenuStrip)
                {
                    foreach (ToolStripItem item in ((MenuStrip)c).Items)
                    {
                        if (item is ToolStripMenuItem)
                        {
                            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                            // Only the first drop-down level is translated; deeper submenus keep
                            // their text.
                            foreach (ToolStripItem subMenuItem in menuItem.DropDownItems)
                            {
                                subMenuItem.Text =
                                     BottomTranslate(strFormName, subMenuItem.Text);
                            }
                        }
                        item.Text = BottomTranslate(strFormName, item.Text);
                    }
                    // MenuStrip derives from ToolStrip, so without continue the ToolStrip branch
                    // would translate these items again.
                    continue;
                }
                //Panel下的ToolStrip
                if (c is Panel)
                {
                    // TabPage, FlowLayoutPanel and TableLayoutPanel also derive from Panel and
                    // take this branch.
                    foreach (Control p in c.Controls)
                    {
                        p.Text = BottomTranslate(strFormName, p.Text);
                        if (p is ToolStrip)
                        {
                            ToolStrip tsTemp = p as ToolStrip;
                            foreach (ToolStripItem item in tsTemp.Items)
                            {
                                item.Text = BottomTranslate(strFormName, item.Text);
                            }
                        }
                    }

                    c.Text = BottomTranslate(strFormName, c.Text);
                }
                else if (c is ToolStrip)
                {
                    ToolStrip tsTemp = c as ToolStrip;
                    foreach (ToolStripItem item in tsTemp.Items)
                    {
                        item.Text = BottomTranslate(strFormName, item.Text);
                    }
                    c.Text = BottomTranslate(strFormName, c.Text);
                }
                else
                {
                    foreach (Control p in c.Controls)
                    {
                        p.Text = BottomTranslate(strFormName, p.Text);
                    }

                   
                }
            }

            //改变form本身
            fMul.Text = BottomTranslate(strFormName, fMul.Text);
        }

        /// <summary>
        /// Covers less than the Form overload: only top-level controls and the direct children of
        /// GroupBox controls, then the control's own Text.
        /// </summary>
        public static void fnMultiLanguageInit(UserControl fMul)
        {
            string strFormName = GetMulFormName(fMul);

            //改变form上的control
            foreach (Control c in fMul.Controls)
            {
                c.Text = BottomTranslate(strFormName, c.Text);
                //判断该Control是不是在Group里面
                if (c is GroupBox)
                {
                    foreach (Control c1 in c.Controls)
                    {
                        c1.Text = BottomTranslate(strFormName, c1.Text);
                    }
                }

            }

            //改变form本身
            fMul.Text = BottomTranslate(strFormName, fMul.Text);
        }
        #endregion 

        #region VoltageGrid
        //根据formValue,返回多语言资源文件名称
        private static string GetMulFormName(UserControl formValue)
        {
            // An unmapped Name leaves this empty, so BottomTranslate looks under the bare
            // namespace prefix and falls back to the original text when that lookup fails.
            string strRes = "";
            switch (formValue.Name)
            {
                case "UserVoltage":
                    strRes = "VotOutputTranslate";
                    break;
                case "FrmConVot":
                    strRes = "FrmConVotTranslate";
                    break;
                case "UserOTP":
                    strRes = "UserOTPTranslate";
                    break;
                default:
                    break;
            }

            return strRes;
        }

        /// <summary>
        /// Same mapping as the UserControl overload, except that UserOTP is not listed.
        /// </summary>
        private static string GetMulFormName(Form formValue)
        {
            string strRes = "";
            switch (formValue.Name)
            {
                case "UserVoltage":
                    strRes = "VotOutputTranslate";
                    break;
                case "FrmConVot":
                    strRes = "FrmConVotTranslate";
                    break;
                default:
                    break;
            }

            return strRes;
        }

        //根据formName和key,返回对应的字符串
        public static string BottomTranslate(string formName, string key)
        {
            try
            {
                string strTemp = "";
                // A new ResourceManager is built on every call; formName VotOutputTranslate gives
                // the base name Common.Language.VotOutputTranslate.
                ResourceManager rm = new ResourceManager("Common.Language." + formName, Assembly.GetExecutingAssembly());
                //根据当前语言设置进行初始化
                if (LanguageVotflag == 0)
                {
                    // Mode 0 is a reverse lookup that returns the name of the first zh-CN entry
                    // whose value equals the text after trimming and removing CRLF pairs; if an
                    // entry named Start holds a button's current text, the button gets Start.
                    var value = rm.GetResourceSet(new System.Globalization.CultureInfo("zh-CN"), true, true)
                                        .OfType<System.Collections.DictionaryEntry>()
                                        .FirstOrDefault(e => e.Value.ToString() == key.Trim().Replace("\r\n", ""));

                    // A miss gives the default DictionaryEntry struct, whose Key is null.
                    if (value.Key != null)
                    {
                        strTemp = value.Key.ToString();
                    }
                    else
                    {
                        strTemp = key;
                    }


                    return strTemp;
                }
                else if (LanguageVotflag == 1)
                {
                    //英文
                    strTemp = rm.GetString(key.Trim().Replace("\r\n", ""), new System.Globalization.CultureInfo("zh-CN"));
                    // Modes 1 to 3 use the cleaned text as the resource name; GetString returns
                    // null when no culture in the fallback chain has it, and the original text is
                    // kept.
                    if (strTemp == null)
                    {
                        strTemp = key;
                    }

                    return strTemp;
                }
                else if (LanguageVotflag == 2) //土耳其
                {
                    strTemp = rm.GetString(key.Trim().Replace("\r\n", ""), new System.Globalization.CultureInfo("tr"));
                    if (strTemp == null)
                    {
                        strTemp = key;
                    }
                    else if (strTemp.Length > 70)
                    {
                        string s1 = strTemp;
                        // A Turkish result longer than 70 characters gets one CRLF after the 70th
                        // character: 100 characters become 70, CRLF, then 30; longer results still
                        // get only this one break.
                        strTemp = s1.Substring(0, 70) + "\r\n" + s1.Substring(70);
                    }

                    return strTemp;
                }
                else if (LanguageVotflag == 3) //德国
                {
                    strTemp = rm.GetString(key.Trim().Replace("\r\n", ""), new System.Globalization.CultureInfo("de"));
                    if (strTemp == null)
                    {
                        strTemp = key;
                    }

                    return strTemp;
                }

                return key;
            }
            catch
            {
                // Any exception, such as a null key failing at Trim or a missing resource set,
                // returns key as it was.
                return key;
            }
        }
        #endregion
    }//类结束
}

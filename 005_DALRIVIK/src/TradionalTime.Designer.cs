namespace DALRIVIK
{
    partial class TradionalTime
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradionalTime));
            this.labelHoldTim4 = new System.Windows.Forms.Label();
            this.labelFadTim3 = new System.Windows.Forms.Label();
            this.labelDim4 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.labelFadTim4 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.labelHoldTim3 = new System.Windows.Forms.Label();
            this.labelDim3 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.labelFadTim5 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.labelDim6 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.labelHoldTim5 = new System.Windows.Forms.Label();
            this.labelDim5 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.hScrollBarDim6 = new System.Windows.Forms.TrackBar();
            this.label56 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.hScrollBarFadTim5 = new System.Windows.Forms.TrackBar();
            this.hScrollBarHoldTim5 = new System.Windows.Forms.TrackBar();
            this.hScrollBarDim5 = new System.Windows.Forms.TrackBar();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.hScrollBarFadTim4 = new System.Windows.Forms.TrackBar();
            this.hScrollBarHoldTim4 = new System.Windows.Forms.TrackBar();
            this.hScrollBarDim4 = new System.Windows.Forms.TrackBar();
            this.label8 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.labelFadTim1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelFadTim2 = new System.Windows.Forms.Label();
            this.label = new System.Windows.Forms.Label();
            this.labelHoldTim1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.hScrollBarFadTim2 = new System.Windows.Forms.TrackBar();
            this.hScrollBarHoldTim2 = new System.Windows.Forms.TrackBar();
            this.hScrollBarDim2 = new System.Windows.Forms.TrackBar();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labelHoldTim2 = new System.Windows.Forms.Label();
            this.labelDim2 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.hScrollBarFadTim1 = new System.Windows.Forms.TrackBar();
            this.hScrollBarHoldTim1 = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.hScrollBarDim1 = new System.Windows.Forms.TrackBar();
            this.label9 = new System.Windows.Forms.Label();
            this.labelDim1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.hScrollBarFadTim3 = new System.Windows.Forms.TrackBar();
            this.hScrollBarHoldTim3 = new System.Windows.Forms.TrackBar();
            this.hScrollBarDim3 = new System.Windows.Forms.TrackBar();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonTraDefault = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFulCur = new System.Windows.Forms.ToolStripButton();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim6)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim5)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim4)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim2)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim1)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim3)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelHoldTim4
            // 
            resources.ApplyResources(this.labelHoldTim4, "labelHoldTim4");
            this.labelHoldTim4.Name = "labelHoldTim4";
            // 
            // labelFadTim3
            // 
            resources.ApplyResources(this.labelFadTim3, "labelFadTim3");
            this.labelFadTim3.Name = "labelFadTim3";
            // 
            // labelDim4
            // 
            resources.ApplyResources(this.labelDim4, "labelDim4");
            this.labelDim4.Name = "labelDim4";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // labelFadTim4
            // 
            resources.ApplyResources(this.labelFadTim4, "labelFadTim4");
            this.labelFadTim4.Name = "labelFadTim4";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // labelHoldTim3
            // 
            resources.ApplyResources(this.labelHoldTim3, "labelHoldTim3");
            this.labelHoldTim3.Name = "labelHoldTim3";
            // 
            // labelDim3
            // 
            resources.ApplyResources(this.labelDim3, "labelDim3");
            this.labelDim3.Name = "labelDim3";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // labelFadTim5
            // 
            resources.ApplyResources(this.labelFadTim5, "labelFadTim5");
            this.labelFadTim5.Name = "labelFadTim5";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // labelDim6
            // 
            resources.ApplyResources(this.labelDim6, "labelDim6");
            this.labelDim6.Name = "labelDim6";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // labelHoldTim5
            // 
            resources.ApplyResources(this.labelHoldTim5, "labelHoldTim5");
            this.labelHoldTim5.Name = "labelHoldTim5";
            // 
            // labelDim5
            // 
            resources.ApplyResources(this.labelDim5, "labelDim5");
            this.labelDim5.Name = "labelDim5";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label54);
            this.groupBox6.Controls.Add(this.label55);
            this.groupBox6.Controls.Add(this.hScrollBarDim6);
            this.groupBox6.Controls.Add(this.labelDim6);
            this.groupBox6.Controls.Add(this.label56);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // hScrollBarDim6
            // 
            resources.ApplyResources(this.hScrollBarDim6, "hScrollBarDim6");
            this.hScrollBarDim6.LargeChange = 1;
            this.hScrollBarDim6.Maximum = 100;
            this.hScrollBarDim6.Name = "hScrollBarDim6";
            this.hScrollBarDim6.TickFrequency = 10;
            this.hScrollBarDim6.ValueChanged += new System.EventHandler(this.hScrollBarDim6_Scroll);
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.hScrollBarFadTim5);
            this.groupBox5.Controls.Add(this.hScrollBarHoldTim5);
            this.groupBox5.Controls.Add(this.hScrollBarDim5);
            this.groupBox5.Controls.Add(this.labelFadTim5);
            this.groupBox5.Controls.Add(this.label31);
            this.groupBox5.Controls.Add(this.label32);
            this.groupBox5.Controls.Add(this.label39);
            this.groupBox5.Controls.Add(this.labelHoldTim5);
            this.groupBox5.Controls.Add(this.labelDim5);
            this.groupBox5.Controls.Add(this.label42);
            this.groupBox5.Controls.Add(this.label43);
            this.groupBox5.Controls.Add(this.label44);
            this.groupBox5.Controls.Add(this.label45);
            this.groupBox5.Controls.Add(this.label46);
            this.groupBox5.Controls.Add(this.label47);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // hScrollBarFadTim5
            // 
            resources.ApplyResources(this.hScrollBarFadTim5, "hScrollBarFadTim5");
            this.hScrollBarFadTim5.Maximum = 60;
            this.hScrollBarFadTim5.Name = "hScrollBarFadTim5";
            this.hScrollBarFadTim5.ValueChanged += new System.EventHandler(this.hScrollBarFadTim5_ValueChanged);
            // 
            // hScrollBarHoldTim5
            // 
            resources.ApplyResources(this.hScrollBarHoldTim5, "hScrollBarHoldTim5");
            this.hScrollBarHoldTim5.Maximum = 72;
            this.hScrollBarHoldTim5.Name = "hScrollBarHoldTim5";
            this.hScrollBarHoldTim5.ValueChanged += new System.EventHandler(this.hScrollBarHoldTim5_ValueChanged);
            // 
            // hScrollBarDim5
            // 
            resources.ApplyResources(this.hScrollBarDim5, "hScrollBarDim5");
            this.hScrollBarDim5.LargeChange = 10;
            this.hScrollBarDim5.Maximum = 100;
            this.hScrollBarDim5.Name = "hScrollBarDim5";
            this.hScrollBarDim5.TickFrequency = 10;
            this.hScrollBarDim5.ValueChanged += new System.EventHandler(this.hScrollBarDim5_Scroll);
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.hScrollBarFadTim4);
            this.groupBox4.Controls.Add(this.hScrollBarHoldTim4);
            this.groupBox4.Controls.Add(this.hScrollBarDim4);
            this.groupBox4.Controls.Add(this.labelFadTim4);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Controls.Add(this.label23);
            this.groupBox4.Controls.Add(this.label30);
            this.groupBox4.Controls.Add(this.labelHoldTim4);
            this.groupBox4.Controls.Add(this.labelDim4);
            this.groupBox4.Controls.Add(this.label33);
            this.groupBox4.Controls.Add(this.label34);
            this.groupBox4.Controls.Add(this.label35);
            this.groupBox4.Controls.Add(this.label36);
            this.groupBox4.Controls.Add(this.label37);
            this.groupBox4.Controls.Add(this.label38);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // hScrollBarFadTim4
            // 
            resources.ApplyResources(this.hScrollBarFadTim4, "hScrollBarFadTim4");
            this.hScrollBarFadTim4.Maximum = 60;
            this.hScrollBarFadTim4.Name = "hScrollBarFadTim4";
            this.hScrollBarFadTim4.ValueChanged += new System.EventHandler(this.hScrollBarFadTim4_ValueChanged);
            // 
            // hScrollBarHoldTim4
            // 
            resources.ApplyResources(this.hScrollBarHoldTim4, "hScrollBarHoldTim4");
            this.hScrollBarHoldTim4.Maximum = 72;
            this.hScrollBarHoldTim4.Name = "hScrollBarHoldTim4";
            this.hScrollBarHoldTim4.ValueChanged += new System.EventHandler(this.hScrollBarHoldTim4_ValueChanged);
            // 
            // hScrollBarDim4
            // 
            resources.ApplyResources(this.hScrollBarDim4, "hScrollBarDim4");
            this.hScrollBarDim4.LargeChange = 10;
            this.hScrollBarDim4.Maximum = 100;
            this.hScrollBarDim4.Name = "hScrollBarDim4";
            this.hScrollBarDim4.TickFrequency = 10;
            this.hScrollBarDim4.ValueChanged += new System.EventHandler(this.hScrollBarDim4_Scroll);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // labelFadTim1
            // 
            resources.ApplyResources(this.labelFadTim1, "labelFadTim1");
            this.labelFadTim1.Name = "labelFadTim1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelFadTim2
            // 
            resources.ApplyResources(this.labelFadTim2, "labelFadTim2");
            this.labelFadTim2.Name = "labelFadTim2";
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // labelHoldTim1
            // 
            resources.ApplyResources(this.labelHoldTim1, "labelHoldTim1");
            this.labelHoldTim1.Name = "labelHoldTim1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.hScrollBarFadTim2);
            this.groupBox2.Controls.Add(this.hScrollBarHoldTim2);
            this.groupBox2.Controls.Add(this.hScrollBarDim2);
            this.groupBox2.Controls.Add(this.labelFadTim2);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.labelHoldTim2);
            this.groupBox2.Controls.Add(this.labelDim2);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label20);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // hScrollBarFadTim2
            // 
            resources.ApplyResources(this.hScrollBarFadTim2, "hScrollBarFadTim2");
            this.hScrollBarFadTim2.Maximum = 60;
            this.hScrollBarFadTim2.Name = "hScrollBarFadTim2";
            this.hScrollBarFadTim2.ValueChanged += new System.EventHandler(this.hScrollBarFadTim2_ValueChanged);
            // 
            // hScrollBarHoldTim2
            // 
            resources.ApplyResources(this.hScrollBarHoldTim2, "hScrollBarHoldTim2");
            this.hScrollBarHoldTim2.Maximum = 72;
            this.hScrollBarHoldTim2.Name = "hScrollBarHoldTim2";
            this.hScrollBarHoldTim2.ValueChanged += new System.EventHandler(this.hScrollBarHoldTim2_ValueChanged);
            // 
            // hScrollBarDim2
            // 
            resources.ApplyResources(this.hScrollBarDim2, "hScrollBarDim2");
            this.hScrollBarDim2.LargeChange = 10;
            this.hScrollBarDim2.Maximum = 100;
            this.hScrollBarDim2.Name = "hScrollBarDim2";
            this.hScrollBarDim2.TickFrequency = 10;
            this.hScrollBarDim2.ValueChanged += new System.EventHandler(this.hScrollBarDim2_Scroll);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // labelHoldTim2
            // 
            resources.ApplyResources(this.labelHoldTim2, "labelHoldTim2");
            this.labelHoldTim2.Name = "labelHoldTim2";
            // 
            // labelDim2
            // 
            resources.ApplyResources(this.labelDim2, "labelDim2");
            this.labelDim2.Name = "labelDim2";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.hScrollBarFadTim1);
            this.groupBox1.Controls.Add(this.hScrollBarHoldTim1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.hScrollBarDim1);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.labelFadTim1);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label);
            this.groupBox1.Controls.Add(this.labelHoldTim1);
            this.groupBox1.Controls.Add(this.labelDim1);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // hScrollBarFadTim1
            // 
            resources.ApplyResources(this.hScrollBarFadTim1, "hScrollBarFadTim1");
            this.hScrollBarFadTim1.Maximum = 60;
            this.hScrollBarFadTim1.Name = "hScrollBarFadTim1";
            this.hScrollBarFadTim1.Scroll += new System.EventHandler(this.hScrollBarFadTim1_Scroll);
            // 
            // hScrollBarHoldTim1
            // 
            resources.ApplyResources(this.hScrollBarHoldTim1, "hScrollBarHoldTim1");
            this.hScrollBarHoldTim1.Maximum = 72;
            this.hScrollBarHoldTim1.Name = "hScrollBarHoldTim1";
            this.hScrollBarHoldTim1.Scroll += new System.EventHandler(this.hScrollBarHoldTim1_Scroll);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // hScrollBarDim1
            // 
            resources.ApplyResources(this.hScrollBarDim1, "hScrollBarDim1");
            this.hScrollBarDim1.LargeChange = 10;
            this.hScrollBarDim1.Maximum = 100;
            this.hScrollBarDim1.Name = "hScrollBarDim1";
            this.hScrollBarDim1.TickFrequency = 10;
            this.hScrollBarDim1.ValueChanged += new System.EventHandler(this.hScrollBarDim1_Scroll);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // labelDim1
            // 
            resources.ApplyResources(this.labelDim1, "labelDim1");
            this.labelDim1.Name = "labelDim1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.hScrollBarFadTim3);
            this.groupBox3.Controls.Add(this.hScrollBarHoldTim3);
            this.groupBox3.Controls.Add(this.hScrollBarDim3);
            this.groupBox3.Controls.Add(this.labelFadTim3);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.labelHoldTim3);
            this.groupBox3.Controls.Add(this.labelDim3);
            this.groupBox3.Controls.Add(this.label24);
            this.groupBox3.Controls.Add(this.label25);
            this.groupBox3.Controls.Add(this.label26);
            this.groupBox3.Controls.Add(this.label27);
            this.groupBox3.Controls.Add(this.label28);
            this.groupBox3.Controls.Add(this.label29);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // hScrollBarFadTim3
            // 
            resources.ApplyResources(this.hScrollBarFadTim3, "hScrollBarFadTim3");
            this.hScrollBarFadTim3.Maximum = 60;
            this.hScrollBarFadTim3.Name = "hScrollBarFadTim3";
            this.hScrollBarFadTim3.ValueChanged += new System.EventHandler(this.hScrollBarFadTim3_ValueChanged);
            // 
            // hScrollBarHoldTim3
            // 
            resources.ApplyResources(this.hScrollBarHoldTim3, "hScrollBarHoldTim3");
            this.hScrollBarHoldTim3.Maximum = 72;
            this.hScrollBarHoldTim3.Name = "hScrollBarHoldTim3";
            this.hScrollBarHoldTim3.ValueChanged += new System.EventHandler(this.hScrollBarHoldTim3_ValueChanged);
            // 
            // hScrollBarDim3
            // 
            resources.ApplyResources(this.hScrollBarDim3, "hScrollBarDim3");
            this.hScrollBarDim3.LargeChange = 10;
            this.hScrollBarDim3.Maximum = 100;
            this.hScrollBarDim3.Name = "hScrollBarDim3";
            this.hScrollBarDim3.TickFrequency = 10;
            this.hScrollBarDim3.ValueChanged += new System.EventHandler(this.hScrollBarDim3_Scroll);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonTraDefault,
            this.toolStripButtonFulCur});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonTraDefault
            // 
            resources.ApplyResources(this.toolStripButtonTraDefault, "toolStripButtonTraDefault");
            this.toolStripButtonTraDefault.Name = "toolStripButtonTraDefault";
            this.toolStripButtonTraDefault.Click += new System.EventHandler(this.toolStripButtonTraDefault_Click);
            // 
            // toolStripButtonFulCur
            // 
            resources.ApplyResources(this.toolStripButtonFulCur, "toolStripButtonFulCur");
            this.toolStripButtonFulCur.Name = "toolStripButtonFulCur";
            this.toolStripButtonFulCur.Click += new System.EventHandler(this.toolStripButtonFulCur_Click);
            // 
            // TradionalTime
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TradionalTime";
            this.Load += new System.EventHandler(this.TradionalTime_Load);
            this.LocationChanged += new System.EventHandler(this.TradionalTime_Move);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim6)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim5)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim4)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarFadTim3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarHoldTim3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBarDim3)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelHoldTim4;
        private System.Windows.Forms.Label labelFadTim3;
        private System.Windows.Forms.Label labelDim4;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label labelFadTim4;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label labelHoldTim3;
        private System.Windows.Forms.Label labelDim3;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label labelFadTim5;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label labelDim6;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label labelHoldTim5;
        private System.Windows.Forms.Label labelDim5;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label labelFadTim1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelFadTim2;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Label labelHoldTim1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label labelHoldTim2;
        private System.Windows.Forms.Label labelDim2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar hScrollBarDim1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelDim1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TrackBar hScrollBarHoldTim1;
        private System.Windows.Forms.TrackBar hScrollBarFadTim1;
        private System.Windows.Forms.TrackBar hScrollBarDim6;
        private System.Windows.Forms.TrackBar hScrollBarFadTim5;
        private System.Windows.Forms.TrackBar hScrollBarHoldTim5;
        private System.Windows.Forms.TrackBar hScrollBarDim5;
        private System.Windows.Forms.TrackBar hScrollBarFadTim4;
        private System.Windows.Forms.TrackBar hScrollBarHoldTim4;
        private System.Windows.Forms.TrackBar hScrollBarDim4;
        private System.Windows.Forms.TrackBar hScrollBarDim2;
        private System.Windows.Forms.TrackBar hScrollBarFadTim3;
        private System.Windows.Forms.TrackBar hScrollBarHoldTim3;
        private System.Windows.Forms.TrackBar hScrollBarDim3;
        private System.Windows.Forms.TrackBar hScrollBarFadTim2;
        private System.Windows.Forms.TrackBar hScrollBarHoldTim2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonTraDefault;
        private System.Windows.Forms.ToolStripButton toolStripButtonFulCur;
    }
}

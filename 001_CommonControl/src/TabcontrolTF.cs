/*
 * Turns the standard TabControl into a strip of tabs down the left edge whose captions the control
 * draws itself. The constructor turns on double buffering, creates the component container,
 * subscribes tabLeft_DrawItem to DrawItem and then calls TabSet. TabSet switches DrawMode to
 * OwnerDrawFixed, so Windows Forms raises DrawItem for each tab and tabLeft_DrawItem paints that
 * tab's caption centered. DrawTabPage is a separate helper that draws a page caption and, for the
 * selected page, an underline in _ColorActivateB.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CommonControl
{
    public class TabcontrolTF : System.Windows.Forms.TabControl
    {
        private System.ComponentModel.IContainer components;


        Color _lineColor = Color.FromArgb(157, 162, 168);

        Color _ColorDefaultA = Color.FromArgb(231, 231, 231);
        Color _ColorDefaultB = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// _ColorActivateB is the colour of the 3-pixel underline that DrawTabPage draws beneath
        /// the selected tab.
        /// </summary>
        Color _ColorActivateA = Color.FromArgb(184, 203, 217);
        Color _ColorActivateB = Color.FromArgb(255, 255, 255);

        public TabcontrolTF()
        {
            // AllPaintingInWmPaint together with OptimizedDoubleBuffer paints into an off-screen
            // buffer in one pass, which avoids flicker when the owner-drawn tabs are redrawn.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // The handler is attached before TabSet switches on owner drawing, so it is already in
            // place when the first DrawItem event arrives.
            this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(tabLeft_DrawItem);
            this.ResumeLayout(false);

            TabSet();//设定TabControl初期属性

        }

        /// <summary>
        /// 设定TabControl初期属性
        /// </summary>
        private void TabSet()
        {
            // DrawItem is raised only because DrawMode is OwnerDrawFixed; without this setting
            // tabLeft_DrawItem is never called and the system draws the captions itself.
            this.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            // Left alignment stacks the tabs down the left edge and needs Multiline, which is set
            // two lines below.
            this.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.Multiline = true;
            // With Fixed SizeMode every tab gets this same ItemSize, so GetTabRect in
            // tabLeft_DrawItem returns cells of equal size whatever the caption length.
            this.ItemSize = new Size(36, 100);
        }

        /// <summary>
        /// ページ描画メソッド名
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rectangle"></param>
        /// <param name="tp"></param>
        private void DrawTabPage(Graphics graphics, Rectangle rectangle, TabPage tp)
        {
            StringFormat sf = new StringFormat();
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            // An unselected page is drawn 2 pixels lower, and its text box is inset 5 pixels and
            // one font line high; for example, a (0,0,100,36) tab gives textRect
            // (5,5,90,Font.Height).
            Rectangle rect = new Rectangle(rectangle.X, rectangle.Y + 2, rectangle.Width, rectangle.Height - 2);
            Rectangle textRect = new Rectangle(rectangle.X + 5, rectangle.Y + 5
                                              , rectangle.Width - 10, tp.Font.Height);

            //アクティブページの場合とそれ以外で描画処理を切り替える
            if (this.SelectedTab.Equals(tp))
            {
                rect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                // The selected page uses the full rectangle and a taller, narrower text box, so a
                // (0,0,100,36) tab gives textRect (5,5,75,29).
                textRect = new Rectangle(rectangle.X + 5, rectangle.Y + 5
                                        , rectangle.Width - 25, rectangle.Height - 7);

                graphics.DrawString(tp.Text, tp.Font, new SolidBrush(tp.ForeColor), textRect, sf);
                // The underline sits one pixel below the tab's bottom edge (y = 37 in the example
                // above) and spans the tab's full width.
                graphics.DrawLine(new Pen(_ColorActivateB, 3), rect.X, rect.Bottom + 1, rect.X + rect.Width, rect.Bottom + 1);
            }
            else
            {
                graphics.DrawString(tp.Text, tp.Font, new SolidBrush(tp.ForeColor), textRect, sf);
            }

        }

        /// <summary>
        /// Runs once per tab on DrawItem; e.Index picks both the tab rectangle and the caption
        /// source Controls[e.Index], so the caption depends on Controls holding the pages in the
        /// same order as the tabs.
        /// </summary>
        private void tabLeft_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                Graphics graphics = e.Graphics;
                // A new font, brush and format are created on each call and disposed afterwards;
                // the caption always uses 11.75-pixel black Arial, ignoring the page's own Font
                // and ForeColor.
                Font nomalFont = new Font("Arial", 11.75f, FontStyle.Regular, GraphicsUnit.Pixel, ((Byte)(0)));
                SolidBrush fontBrush = new SolidBrush(Color.Black);

                RectangleF tabItemRectangle = this.GetTabRect(e.Index);
                StringFormat stf = new StringFormat();
                stf.LineAlignment = StringAlignment.Center;
                stf.Alignment = StringAlignment.Center;

                // The caption is centered both horizontally and vertically in the tab rectangle;
                // any exception raised here is swallowed by the empty catch below.
                graphics.DrawString(this.Controls[e.Index].Text, nomalFont, fontBrush, tabItemRectangle, stf);
                nomalFont.Dispose();
                fontBrush.Dispose();
                stf.Dispose();
            }
            catch
            {
            }
        }

        #region Dispose
        /// <summary>
        /// Dispose all via use resource.
        /// </summary>
        /// <param name="disposing">Flag, if connect dispose</param>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent; it is disposed only when disposing is
            // true, so a finalizer call never touches other managed objects.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}

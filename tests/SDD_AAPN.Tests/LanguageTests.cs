/*
 * Drives the program's translation layers and checks what they produce: the language button of
 * SDDMain, the two TransCtr string tables, and ClassTranslate walking a control tree. Every
 * language switch here is static state shared by the whole test run. Each test therefore puts it
 * back in a finally block, and TestEnv turns off parallel runs so a flag set here cannot reach
 * another test while this one is running.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Common.Language;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LanguageButtonSwitchesSDDMainToChineseAndBack()
        {
            // Saved before the switch and restored in finally, so whatever the button leaves on
            // the thread's UI culture does not carry into later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (SDDMain form = ShowMain())
                {
                    Button language = Get<Button>(form, "btnChinese");
                    // The click handler is invoked by reflection with the button as sender, so no
                    // real click or message loop is needed; each call toggles the language.
                    Call(form, "btnChinese_Click", language, EventArgs.Empty);
                    // IsEnglish is static on TransCtr, so this shows the button changes the shared
                    // translator and not just this form's labels; the message check below depends
                    // on that.
                    Assert.False(DALRIVIK.ClassLib.TransCtr.IsEnglish);
                    Assert.StartsWith("SDD_AAPN 驱动设置", form.Text);
                    // The caption names the language the button switches to, so it reads English
                    // while the form is Chinese.
                    Assert.Equal("English", language.Text);
                    Assert.Equal("系列", Get<Label>(form, "label2").Text);
                    Assert.Equal("编程", Get<Button>(form, "btnWriteDriver").Text);
                    Assert.Equal("最大值超出范围！", DALRIVIK.ClassLib.TransCtr.Translate("The Max Value out of range!"));

                    Call(form, "btnChinese_Click", language, EventArgs.Empty);
                    Assert.True(DALRIVIK.ClassLib.TransCtr.IsEnglish);
                    Assert.StartsWith("SDD_AAPN Driver Setup", form.Text);
                    Assert.Equal("中文界面", language.Text);
                    Assert.Equal("Series", Get<Label>(form, "label2").Text);
                    Assert.Equal("The Max Value out of range!", DALRIVIK.ClassLib.TransCtr.Translate("The Max Value out of range!"));
                }
            }
            finally
            {
                // Reset even when an assertion failed; otherwise the static flag would stay
                // Chinese for every later test.
                DALRIVIK.ClassLib.TransCtr.IsEnglish = true;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void TransCtrTablesTranslateKnownKeysAndKeepUnknownOnes()
        {
            try
            {
                // With IsEnglish false, Translate looks the English key up in its table, and an
                // ampersand in the key comes back as a CR LF pair, as the a&b case shows.
                DALRIVIK.ClassLib.TransCtr.IsEnglish = false;
                Assert.Equal("写入成功！", DALRIVIK.ClassLib.TransCtr.Translate("Write succeeded!"));
                Assert.Equal("a\r\nb", DALRIVIK.ClassLib.TransCtr.Translate("a&b"));
                // ReturnString is given both texts and returns the second while IsEnglish is false
                // and the first once it is true.
                Assert.Equal("无应答", DALRIVIK.ClassLib.TransCtr.ReturnString("No response", "无应答"));
                DALRIVIK.ClassLib.TransCtr.IsEnglish = true;
                Assert.Equal("Write succeeded!", DALRIVIK.ClassLib.TransCtr.Translate("Write succeeded!"));
                Assert.Equal("No response", DALRIVIK.ClassLib.TransCtr.ReturnString("No response", "无应答"));

                // CommonControl.TransCtr has its own flag, separate from IsEnglish: at 1 it gives
                // Chinese, and a key missing from its table comes back exactly as given, trailing
                // space included; at 2 the key is returned unchanged.
                CommonControl.TransCtr.Languageflag = 1;
                Assert.Equal("短地址", CommonControl.TransCtr.Translate(" Short Addr "));
                Assert.Equal("无应答(DMX编程器)", CommonControl.TransCtr.Translate("No Response(DMX Programmer)"));
                Assert.Equal("Not in the table ", CommonControl.TransCtr.Translate("Not in the table "));
                CommonControl.TransCtr.Languageflag = 2;
                Assert.Equal("Short Addr", CommonControl.TransCtr.Translate("Short Addr"));
            }
            finally
            {
                DALRIVIK.ClassLib.TransCtr.IsEnglish = true;
                CommonControl.TransCtr.Languageflag = 0;
            }
            // Each translator type is built and disposed with an empty body, which only checks
            // that construction and Dispose do not throw.
            using (new DALRIVIK.ClassLib.TransCtr())
            using (new CommonControl.TransCtr())
            using (new TransControlCtr())
            using (new VotOutputTranslate())
            {
            }
        }

        [Fact]
        public void ClassTranslateTurnsAVoltagePanelForwardAndBack()
        {
            // The tree puts text at three depths (the panel, a GroupBox inside it, a Label inside
            // that), and a Form holds a TabPage, so the test sees whether translation reaches
            // nested controls and tab pages.
            var group = new GroupBox { Text = "电压设置" };
            group.Controls.Add(new Label { Text = "输出电压(V)" });
            var panel = new UserControl { Name = "UserVoltage", Text = "电压输出" };
            panel.Controls.Add(group);
            panel.Controls.Add(new Button { Text = "读取" });
            var form = new Form { Name = "UserVoltage", Text = "电压输出" };
            var tabs = new TabControl();
            var page = new TabPage { Text = "写入" };
            page.Controls.Add(new Label { Text = "输出电流(A)" });
            tabs.Controls.Add(page);
            form.Controls.Add(tabs);
            try
            {
                // At 1, fnMultiLanguageInit rewrites the Chinese texts to English through the
                // whole tree; both roots are named UserVoltage.
                ClassTranslate.LanguageVotflag = 1;
                ClassTranslate.fnMultiLanguageInit(panel);
                ClassTranslate.fnMultiLanguageInit(form);
                Assert.Equal("Voltage Output", panel.Text);
                Assert.Equal("Voltage setting", group.Text);
                Assert.Equal("Output voltage (V)", group.Controls[0].Text);
                Assert.Equal("Read", panel.Controls[1].Text);
                Assert.Equal("Write", page.Text);
                Assert.Equal("Output current (A)", page.Controls[0].Text);
                Assert.Equal("Write", VotOutputTranslate.Translate("写入"));
                Assert.Equal("OK", TransControlCtr.Translate("确定"));

                ClassTranslate.LanguageVotflag = 0;
                ClassTranslate.fnMultiLanguageInit(panel);
                Assert.Equal("电压设置", group.Text);
                Assert.Equal("输出电压(V)", group.Controls[0].Text);
                Assert.Equal("读取", panel.Controls[1].Text);
                Assert.Equal("写入", VotOutputTranslate.Translate("Write"));
                Assert.Equal("取消", TransControlCtr.Translate("Cancel"));
                Assert.Equal("Unknown", VotOutputTranslate.Translate("Unknown"));

                // After the root is renamed, the same call leaves an English text alone, so the
                // walk depends on the root's Name.
                panel.Name = "OtherPanel";
                group.Text = "Voltage setting";
                ClassTranslate.fnMultiLanguageInit(panel);
                Assert.Equal("Voltage setting", group.Text);
            }
            finally
            {
                // The flag is put back to 0 and both roots are disposed, children included, even
                // when an assertion fails.
                ClassTranslate.LanguageVotflag = 0;
                form.Dispose();
                panel.Dispose();
            }
        }
    }
}

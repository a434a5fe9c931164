/*
 * Reuses the communication progress window with its own name and a message about checking the
 * programmer.
 */
using DALRIVIK.ClassLib;

namespace SDD_AAPN
{
    /// <summary>
    /// 查询编程器是否支持离线模式时显示的窗口
    /// </summary>
    public class FormOffline : CommunicationTip
    {
        public FormOffline()
        {
            this.Name = "FormOffline";
            labelTip.Text = TransCtr.Translate("Checking the programmer, please wait...");
        }
    }
}

using System.Windows.Forms;

namespace CSharpWin
{
    /// <summary>
    /// OTP设置滑块：宿主设定Minimum/Maximum，ComClassUI只读写Value
    /// </summary>
    public class TrackBarOTPx : TrackBar
    {
    }
}

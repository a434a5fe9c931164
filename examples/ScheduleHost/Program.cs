/*
 * Runs a test window for the two schedule dialogs, TradionalTime and AdaptMidNight. Each button
 * first draws the current schedule on the shared chart through a static helper, ChartStepDim or
 * DarwMidNightTime, for the channel chosen in the A/B list, then opens its dialog modally with the
 * chart, this form as owner, the six combo boxes and the channel index. The combo boxes start with
 * fixed sample texts, and the midnight dialog gets three empty callbacks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DALRIVIK;
using DALRIVIK.ClassLib;

namespace ScheduleHost
{
    /// <summary>
    /// Does the host's part for the schedule dialogs: a chart of three series that they draw the
    /// schedule on, the six combo boxes they write, and buttons that open them for channel A or B.
    /// A dialog opens over the host's left part, so the chart stands on the right.
    /// </summary>
    class HostForm : Form
    {
        readonly Chart chart = new Chart { Location = new Point(700, 40), Size = new Size(560, 420) };
        readonly ComboBox[] combos = new ComboBox[6];
        readonly ComboBox channel = new ComboBox { Location = new Point(8, 8), Width = 60, DropDownStyle = ComboBoxStyle.DropDownList };

        HostForm()
        {
            Text = "Schedule host";
            ClientSize = new Size(1270, 470);
            for (int i = 0; i < 3; i++)
            {
                chart.Series.Add(new Series());
            }
            channel.Items.AddRange(new object[] { "A", "B" });
            // Index 0 is channel A and 1 is channel B; both buttons pass SelectedIndex as it is,
            // and DropDownList keeps the user from typing a value into the list.
            channel.SelectedIndex = 0;
            string[] names = { "Initial dimming", "Initial hold", "Initial fade", "Total", "Second", "Midnight" };
            string[] values = { "100", "0", "0", "14H", "00M", "00:00" };
            for (int i = 0; i < combos.Length; i++)
            {
                // Pairs stand 48 pixels apart: pair i has its label at y = 44 + 48i and its box 18
                // pixels lower, so the sixth box starts at y = 302.
                Controls.Add(new Label { Text = names[i], Location = new Point(8, 44 + i * 48), AutoSize = true });
                combos[i] = new ComboBox { Text = values[i], Location = new Point(8, 62 + i * 48), Width = 160 };
                Controls.Add(combos[i]);
            }
            var traditional = new Button { Text = "Traditional time...", Location = new Point(80, 6), Width = 160 };
            traditional.Click += delegate
            {
                ClassTradionalTime.ChartStepDim(chart, 6, channel.SelectedIndex);
                new TradionalTime(chart, this, false, combos, channel.SelectedIndex).ShowDialog(this);
            };
            var midnight = new Button { Text = "Self-adapt midnight...", Location = new Point(250, 6), Width = 180 };
            midnight.Click += delegate
            {
                int index = channel.SelectedIndex;
                // Channel A reads StartTime and EndTime of ClassPercentageTime, channel B the
                // StartTimeB and EndTimeB fields.
                ClassCommonUnit.DarwMidNightTime(chart, index == 0 ? ClassPercentageTime.StartTime : ClassPercentageTime.StartTimeB,
                    index == 0 ? ClassPercentageTime.EndTime : ClassPercentageTime.EndTimeB, index);
                new AdaptMidNight(chart, this, false, combos, delegate { }, delegate { }, delegate { }, index).ShowDialog(this);
            };
            Controls.AddRange(new Control[] { channel, traditional, midnight, chart });
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new HostForm());
        }
    }
}

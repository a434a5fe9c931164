/*
 * Turns a string of binary digits (up to 16 bits) into hex parameter strings in two forms.
 * WriteGrpEEP yields two bytes, high byte first, each bit-reversed. WriteGrpPara yields one code
 * per set bit. The shared static bJoinFlag changes both: when false, WriteGrpEEP yields zeros, and
 * WriteGrpPara treats all bits as set and uses higher offsets.
 */
using System;
using System.Collections.Generic;

namespace CommonControl
{
    public static class ClassGroup
    {
        public static bool bJoinFlag = true;

        /// <summary>
        ///  조합된 그룹을 뒤집어서 보낸다.
        /// </summary>
        static int BitChange(int us_DataIn)
        {
            int us_data_out = us_DataIn;
            // Swapping nibbles, then bit pairs, then single bits reverses the low 8 bits, e.g.
            // 0x01 becomes 0x80 and 0x03 becomes 0xC0.
            us_data_out = ((us_data_out & 0xF0) >> 4) | ((us_data_out & 0x0F) << 4);
            us_data_out = ((us_data_out & 0xCC) >> 2) | ((us_data_out & 0x33) << 2);
            us_data_out = ((us_data_out & 0xAA) >> 1) | ((us_data_out & 0x55) << 1);

            return us_data_out;
        }

        public static List<string> WriteGrpEEP(string sUIValue)
        {
            List<string> lstpacketParameter = new List<string>();

            // Any character other than 0 or 1 makes Convert throw; bits above the 16th are dropped
            // by the masks below.
            int nStartData = Convert.ToInt32(sUIValue, 2); // 2진수 변환
            int nGrp1 = (nStartData & 0x00FF);
            int nGrp2 = (nStartData & 0xFF00) >> 8;

            if (bJoinFlag == false)
            {
                nGrp1 = 0;
                nGrp2 = 0;
            }
            else
            {
                nGrp1 = BitChange(nGrp1);
                nGrp2 = BitChange(nGrp2);
            }

            lstpacketParameter.Add(nGrp2.ToString("X2"));
            lstpacketParameter.Add(nGrp1.ToString("X2"));

            return lstpacketParameter;
        }

        public static List<string> WriteGrpPara(string sUIValue)
        {
            List<string> lstpacketParameter = new List<string>();

            int nStartData = Convert.ToInt32(sUIValue, 2); // 2진수 변환
            int nGrp1 = (nStartData & 0x00FF);
            int nGrp2 = (nStartData & 0xFF00) >> 8;

            int nIndex = 0x0001;
            byte powerOffset = 0x60;
            byte eqOffset = 0x68;
            if (bJoinFlag == false)
            {
                // With all bits set, the loops emit all 16 codes, 70–77 then 78–7F.
                nGrp1 = 255;
                nGrp2 = 255;

                powerOffset = 0x70;
                eqOffset = 0x78;
            }

            for (int i = 0; i < 8; i++)
            {
                // The scan goes from bit 7 down to bit 0, so nGrp2 = 0x81 yields "60" then "67".
                int nCheck = nIndex << (7 - i);
                if ((nGrp2 & nCheck) == nCheck)
                    lstpacketParameter.Add((powerOffset + i).ToString("X2"));
            }

            for (int i = 0; i < 8; i++)
            {
                int nCheck = nIndex << (7 - i);
                if ((nGrp1 & nCheck) == nCheck)
                    lstpacketParameter.Add((eqOffset + i).ToString("X2"));
            }

            return lstpacketParameter;
        }
    }
}

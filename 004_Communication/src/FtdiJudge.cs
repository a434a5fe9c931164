/*
 * Returns the Message of a newly created FTDI.FT_EXCEPTION built with no arguments.
 */
using System;
using FTD2XX_NET;

namespace Communication
{
    public static  class FtdiJudge
    {
        public static  String RtnFtdiMessage()
        {
            FTDI.FT_EXCEPTION v = new FTDI.FT_EXCEPTION();
            return v.Message;
        }
    }
}

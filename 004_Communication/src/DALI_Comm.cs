/*
 * Holds only the nested discovery_state enum, which names eleven states of a discovery sequence
 * and numbers them from 0 (DISCOVERY_IDLE) to 10 (DISCOVERY_STOP).
 */
namespace Communication
{
    /// <summary>
    /// DALI通信
    /// </summary>
    public class DALI_Comm
    {
        /// <summary>
        /// 地址分配状态
        /// </summary>
        public enum discovery_state
        {
            DISCOVERY_IDLE = 0,
            DISCOVERY_START = 1,
            DISCOVERY_TERMINATE = 2,
            DISCOVERY_INITIALISE = 3,
            DISCOVERY_RESET_DTR = 4,
            DISCOVERY_STORE_DTR_AS_SHORT_ADDRESS = 5,
            DISCOVERY_REMOVE_FROM_GROUP = 6,
            DISCOVERY_SEARCH_ADDR = 7,
            DISCOVERY_PROGRAM_SHORT_ADDRESS = 8,
            DISCOVERY_GET_INFO = 9,
            DISCOVERY_STOP = 10,
        }
    }
}

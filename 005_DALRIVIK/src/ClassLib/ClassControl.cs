/*
 * Holds process-wide static tables pairing fixed function names with control-name strings. There
 * are two independent sets: the plain fields, and a parallel set whose names end in B. Each
 * dictionary is built once, when the type is first used. The lists start empty and nothing here
 * adds to them. Every field is public, static and mutable, so all callers share one copy and a
 * change made anywhere is seen everywhere.
 */
namespace DALRIVIK.ClassLib
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class ClassControl
    {
        /// <summary>
        /// Starts empty and is not filled in this class. As a single static list, anything added by
        /// any caller stays until some code removes it.
        /// </summary>
        public static List<string> lstFunctions = new List<string>();
        public static List<string> NoFunctions = new List<string>();

        /// <summary>
        /// Keys use the default ordinal, case-sensitive comparer, so a lookup must match a key
        /// character for character, including the spelling "Tradtional Time". For an absent key the
        /// indexer throws KeyNotFoundException, while TryGetValue returns false. The collection
        /// initializer throws at type initialization if a key repeats, so each added key must be
        /// new.
        /// </summary>
        public static Dictionary<string, string> dicFunctionsName = new Dictionary<string, string>
        {
            { 
                "Timer",
                "radioButtonTim"
            },
            { 
                "OLC",
                "CheckBoxOLC"
            },
            { 
                "Tradtional Time",
                "radioBtnTimer"
            },
            { 
                "Self Adapt MidNight",
                "radioBtnMid"
            },
            { 
                "Self Adapt Percentage",
                "radioBtnPer"
            },
            { 
                "Step Dimming",
                "radioBtnStpDim"
            },
            { 
                "Initial Dimming",
                "comboBoxInDim"
            },
            { 
                "Initial Hold",
                "comboBoxHold"
            },
            { 
                "Initial Fade",
                "comboBoxFadeTime"
            },
            { 
                "ExtTrigger",
                "comboBoxTrigger"
            },
            { 
                "ExtCurrent",
                "comboBoxDerated"
            },
            { 
                "ExtRecovery",
                "comboBoxRecovery"
            },
            { 
                "IntTrigger",
                "comboBoxOPTSetPort"
            },
            { 
                "IntCurrent",
                "comboBoxOPTCur"
            },
            { 
                "IntRecovery",
                "comboBoxOTPRecv"
            },
            { 
                "PWMDimming",
                "radioBtnPWMDim"
            },
            { 
                "LEDMatching",
                "checkBoxMatching"
            },
            { 
                "FiveDimming",
                "radioButtonFiveDim"
            },
            { 
                "ACDimming",
                "radioButtonAC"
            },
            { 
                "FiveDimmingLogic",
                "comboBox5VDim"
            },
            { 
                "VotDimmingLogic",
                "comboBox10VDim"
            },
            { 
                "TenDimming",
                "radioBtnVotDim"
            }
        };
        /// <summary>
        /// Counterpart of lstFunctions for the B set. The two are separate objects, so filling one
        /// leaves the other unchanged.
        /// </summary>
        public static List<string> lstFunctionsB = new List<string>();
        public static List<string> NoFunctionsB = new List<string>();

        /// <summary>
        /// Has 16 entries against 22 in dicFunctionsName. It adds "DigitDimming" and lacks Step
        /// Dimming, ExtCurrent, ExtRecovery, IntCurrent, IntRecovery, LEDMatching and ACDimming, so
        /// a name looked up in both sets may exist in only one. Every value here ends in B.
        /// </summary>
        public static Dictionary<string, string> dicFunctionsNameB = new Dictionary<string, string>
        {
            { 
                "Timer",
                "radioButtonTimB"
            },
            { 
                "OLC",
                "checkBoxOLCEnableB"
            },
            { 
                "Tradtional Time",
                "radioBtnTimerB"
            },
            { 
                "Self Adapt MidNight",
                "radioBtnMidB"
            },
            { 
                "Self Adapt Percentage",
                "radioBtnPerB"
            },
            { 
                "Initial Dimming",
                "comboBoxInDimB"
            },
            { 
                "Initial Hold",
                "comboBoxHoldB"
            },
            { 
                "Initial Fade",
                "comboBoxFadeTimeB"
            },
            { 
                "ExtTrigger",
                "comboBoxTriggerB"
            },
            { 
                "IntTrigger",
                "comboBoxOPTSetPortB"
            },
            { 
                "PWMDimming",
                "radioBtnPWMDimB"
            },
            { 
                "FiveDimming",
                "radioButtonFiveDimB"
            },
            { 
                "DigitDimming",
                "radioButtonDigitB"
            },
            { 
                "FiveDimmingLogic",
                "comboBox5VDimB"
            },
            { 
                "VotDimmingLogic",
                "comboBox10VDimB"
            },
            { 
                "TenDimming",
                "radioBtnVotDimB"
            }
        };
    }
}

/*
 * Gives names to reply message codes and numbers the antenna firmware update steps in order; the
 * two enums hold no logic and share no state.
 */
namespace UpgraderPlus
{
    /// <summary>
    /// Zing Responses.
    /// </summary>
    public enum ZINGResponses
    {
        VERSION_RESPONSE = 0x1004,
        RESET_RESPONSE = 0x100D,
        GPS_BYPASS_MODE_RESPONSE = 0x1325,
        GPS_TEST_DATA_RESPONSE = 0x1326,
        CHKDSK_RESPONSE = 0x1032,
        HALT_GPRS_STACK_RESPONSE = 0x1033,
        PIC_REL_INFO_CNF = 0x1081,
        WLAN_VERSION_CNF = 0x141A,
        MEM_WRITE_CNF = 0x1006,
        /// <summary>
        /// Indication that the ANT fw has been successfully updated.
        /// </summary>
        UPGRADE_ANT_FW_CNF = 0x1090,
        ANT_FW_INFO_CNF = 0x1091,
        RELEASE_INFO_CNF = 0x1092
    }


    public enum ZING_AntUpdateFwOptions
    {
        /// <summary>
        /// Starting at 1 makes the later steps 2, 3 and 4, so a default zero value matches no step.
        /// </summary>
        SPFW_REQUESTUNITINFO_CMD = 1,
        SPFW_DOWNLOADFILE_CMD,
        SPFW_SENDEXIT_CMD,
        SPFW_SENDRESET_CMD
    }
}

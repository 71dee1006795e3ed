/*
 * Names of the FC7A tool's dialogs, as DialogManager creates and opens them, and of the help topics
 * SharedHelpManager opens for them.
 */
namespace Common
{
    /// <summary>
    /// ダイアログの種類。DeviceList から FC7ADialog_HmiSettingsDialog までは、このツールにダイアログがない
    /// </summary>
    public enum DialogEnums
    {
        BatchOperationDialog,
        StatusMonitorDialog,
        TargetIPAdressSettingsDialog,
        NetworkSettingsDialog,
        InternalClockDialog,
        LoginDialog,
        PasswordSettingsDialog,
        UserAccountManagerDialog,
        FactoryResetDialog,
        ZUTLoginDialog,
        SDMemoryCardSettingsDialog,
        AddNewUserDialog,
        FireWallDialog,
        AuditLogDialog,
        UpdateExpansionModulesDialog,
        ErrorStatusDialog,
        AboutDialog,
        DeviceList,
        AddEditForceRoute,
        ForceRouteList,
        DataSharing,
        FirmwareUpdate,
        FC7ADialog_CommunicationSettingsDialog,
        FC7ADialog_HmiSettingsDialog,
    }

    /// <summary>
    /// ヘルプの項目
    /// </summary>
    public enum DialogNameEnums
    {
        UsersManual,
        NETWORK_SEARCH_WINDOW,
        TargetConnect,
        AuditLog,
        UpdateFirmWare,
        Restore,
        ErrorStatus,
        Firewall,
        Clock,
        TargetListDialog,
        Network,
        SDCard,
        StatusMonitor,
        TargetIpAddressSettings,
        OsAccount,
    }
}

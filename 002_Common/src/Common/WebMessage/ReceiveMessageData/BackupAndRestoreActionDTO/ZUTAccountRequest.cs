/*
 * The ZUT account credentials handed to a pending ZUT login callback.
 */
namespace Common.WebMessage.ReceiveMessageData.BackupAndRestoreActionDTO
{
    public class ZUTAccountRequest
    {
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }
}

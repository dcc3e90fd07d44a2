/// <summary>
/// The local notifications the player may turn on (PlayerDataManager.ReadNotification keys).
/// </summary>
public class LocalNotificateController
{
    public enum LocalNotificateType
    {
        Energy = 0,
        ImportUpdateWeapon = 1,
    }
}

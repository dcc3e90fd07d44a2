/// <summary>
/// The screen animations (UIStoreObject.PlayAnim).
/// </summary>
public enum UIAnimTypeEnmu
{
    Enter,
    Resume,
    PreExit,
    PreSuspend,
}

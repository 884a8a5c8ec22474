/// <summary>
/// What GuideRecordMgr counts in local storage, by key. A guide step's activeCondition names one
/// ("Name_N").
/// </summary>
public enum GuideRecordSaveTypes
{
    GuideStep = 1,
    BuyGunTimes = 2,
    ChangeGunTimes = 3,
    RisingGunTimes = 4,
    StrenghtGunTimes = 5,
    ChangeClipTimes = 6,
    UseMedicalKitTimes = 7,
    TriggerVehiclerTimes = 8,
}

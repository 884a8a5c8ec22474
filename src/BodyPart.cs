/// <summary>
/// The part of the body a HitZone covers; a head hit lowers defense and adds the gun's headshot
/// damage.
/// </summary>
public enum BodyPart
{
    None = 0,
    Head,
    Body,
    LeftArm,
    RightArm,
}

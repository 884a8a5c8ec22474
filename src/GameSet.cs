using UnityEngine;
/// <summary>
/// 游戏设置项（游戏内配置设置界面）
/// </summary>
public class GameSet
{
    /// <summary>
    /// 第一人称视角
    /// </summary>
    public const string EnableFPV = "EnableFPV";
    /// <summary>
    /// 音乐
    /// </summary>
    public const string EnableMusic = "EnableMusic";
    /// <summary>
    /// 音效
    /// </summary>
    public const string EnableSound = "EnableSound";
    /// <summary>
    /// 自动射击
    /// </summary>
    public const string EnableAutoFire = "EnableAutoFire";
    /// <summary>
    /// 吸附
    /// </summary>
    public const string EnableAimAssit = "EnableAimAssit";
    /// <summary>
    /// 灵敏度
    /// </summary>
    public const string SetSensitivity = "SetSensitivity";

}

/// <summary>
/// The texts of small numbers, made once and handed out again, so labels that change every frame
/// make no garbage.
/// </summary>
public static class ConstStringTable
{
    const int Count = 1000;
    static string[] nums = new string[Count];
    static string[] times = new string[Count];

    /// <summary>
    /// The number as text: 7 gives "7".
    /// </summary>
    public static string GetNumIntern(int num)
    {
        if (num < 0 || num >= Count)
        {
            return num.ToString();
        }
        if (nums[num] == null)
        {
            nums[num] = num.ToString();
        }
        return nums[num];
    }

    /// <summary>
    /// The number as a clock field of at least two digits: 5 gives "05".
    /// </summary>
    public static string GetTimeIntern(int num)
    {
        if (num < 0 || num >= Count)
        {
            return num.ToString("00");
        }
        if (times[num] == null)
        {
            times[num] = num.ToString("00");
        }
        return times[num];
    }
}

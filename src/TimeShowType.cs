/// <summary>
/// How a countdown is written.
/// </summary>
public enum TimeShowType
{
    StrDaysHours,
    StrDaysHoursMinutes,
    StrHoursMinutes,
    StrHoursMinutesSeconds,
    JustHoursMinutes,
    JustHoursMinutesSecondes
}

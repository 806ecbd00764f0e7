// Schedule frequencies.
namespace IDComponent.Scheduler
{
    /// <summary>
    /// With no explicit values, the members are numbered 0 to 6 in declaration order, starting with
    /// Once.
    /// </summary>
    public enum Schedule
    {
        Once,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Weekdays,
        WeekEnd
    }
}

/*
 * Answer values of diary entries and the app's build kinds. Each answer set starts with the value
 * a new entry holds before any answer (0).
 */
namespace EvraLio.Core
{
    // The doctor's report gives each value but Undefined and None a column, in the order declared.

    #region YesNoUndefined
    public enum YesNoUndefined
    {
        Undefined,
        Yes,
        No
    }

    public enum YesNoUnsureUndefined
    {
        Undefined,
        Yes,
        No,
        Unsure
    }
    #endregion

    #region HeadacheLevel
    /// <summary>
    /// The headache form's scale runs 0 to 3 and maps to None to High by adding 1, so 2 ("mittel")
    /// becomes Medium (3).
    /// </summary>
    public enum HeadacheLevel
    {
        Undefined,
        None,
        Low,
        Medium,
        High
    }

    public enum HeadachePainArea
    {
        None,
        Unilateral,
        Bilateral
    }

    public enum HeadachePainDescription
    {
        None,
        Stabbing,
        Hurting
    }
    #endregion

    #region PainReliefLevel
    public enum PainReliefLevel
    {
        Undefined,
        None,
        Low,
        Medium,
        High
    }
    #endregion

    #region AppBuildConfig
    /// <summary>
    /// Only Debug adds the Debug row to the More list.
    /// </summary>
    public enum AppBuildConfig
    {
        Debug,
        Release
    }
    #endregion
}

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// How a list of values constrains a property; the names of one usage share one value.
    /// </summary>
    public enum ListofValuesUsage
    {
        /// <summary>Exhaustive: only values of the list may be chosen.</summary>
        NONE = 0,
        InputRestricted = NONE,
        OneValue = NONE,
        ReadOnly = NONE,

        /// <summary>Suggestive: the list proposes values, other values may be typed.</summary>
        STATIC = 1,
        InputCorrection = STATIC,
        ManyValues = STATIC,

        /// <summary>Range: the list gives limits, any value within them may be typed.</summary>
        DYNAMIC = 2,
        DivergingValueDefinition = DYNAMIC
    }
}

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// Data type of an additional property; the names of one type share one value.
    /// </summary>
    public enum TcMappedAttributeType
    {
        /// <summary>A single character.</summary>
        CHAR = 0,
        charType = CHAR,
        Char = CHAR,
        String = CHAR,

        /// <summary>A date and time.</summary>
        DATE = 1,
        dateType = DATE,
        Date = DATE,
        DateType = DATE,

        /// <summary>A double.</summary>
        DOUBLE = 2,
        doubleType = DOUBLE,
        Double = DOUBLE,
        DoubleType = DOUBLE,

        /// <summary>A float.</summary>
        FLOAT = 3,
        floatType = FLOAT,
        Float = FLOAT,

        /// <summary>An integer.</summary>
        INTEGER = 4,
        intType = INTEGER,
        Integer = INTEGER,

        /// <summary>A boolean.</summary>
        LOGICAL = 5,
        logicalType = LOGICAL,
        Logical = LOGICAL,
        Boolean = LOGICAL,
        BooleanType = LOGICAL,
        TcBoolean = LOGICAL,

        /// <summary>A short integer.</summary>
        SHORT = 6,
        shortType = SHORT,
        Short = SHORT,

        /// <summary>A text.</summary>
        STRING = 7,
        Typed = STRING,

        /// <summary>A value of a list with separate display values.</summary>
        VariantListType = 8,

        /// <summary>An object reference.</summary>
        Object = 9,

        /// <summary>A typed reference to another repository object.</summary>
        TYPED_REFERENCE = 10,

        /// <summary>A relation to another repository object.</summary>
        RELATION = 11,

        /// <summary>An untyped reference to another repository object.</summary>
        IMAN_REFERENCE = 12
    }
}

namespace Ixtania.XForms.Markup
{
    /// <summary>
    /// An enumeration of all possible operators in a BooleanExpression
    /// </summary>
    public enum BooleanOperator
    {
        /// <summary>
        /// Use the And opeator.
        /// </summary>
        And,

        /// <summary>
        /// Use the Or operator.
        /// </summary>
        Or,

        /// <summary>
        /// Use the Exclusive Or operator.
        /// </summary>
        Xor
    }
}

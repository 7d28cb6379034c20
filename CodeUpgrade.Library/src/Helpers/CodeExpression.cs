namespace Kentico.CodeUpgrade.Helpers
{
    /// <summary>
    /// Code taken back from a markup class, with the span of markup it replaces.
    /// </summary>
    internal class CodeExpression
    {
        public string Expression;
        public int FromIndex;
        public int ToIndex;
    }
}

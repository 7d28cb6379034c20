/*
 * Marks a position in source text. Equality, ordering and hashing all use only
 * ExpressionStartIndex, so two offsets with the same start are equal even when their line and
 * character fields differ.
 */
using System;

namespace Kentico.CodeUpgrade
{
    public class CodeOffset : IComparable<CodeOffset>
    {
        public int OffsetOnLine;
        public int LineOffset;    // Line number of the expression
        public int CharOffset;    // Number of characters from the line start to the expression start


        public readonly int ExpressionStartIndex;


        public CodeOffset(int expressionStart)
        {
            ExpressionStartIndex = expressionStart;
        }


        public int CompareTo(CodeOffset other)
        {
            return ExpressionStartIndex.CompareTo(other.ExpressionStartIndex);
        }

        public override bool Equals(object obj)
        {
            var offset = obj as CodeOffset;
            // A null argument or an object of another type is never equal.
            if (offset == null)
            {
                return false;
            }

            return ExpressionStartIndex == offset.ExpressionStartIndex;
        }

        public override int GetHashCode()
        {
            return ExpressionStartIndex.GetHashCode();
        }
    }
}

using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports problems with members with removed accessors.
    /// </summary>
    public class AccessorRemovedIssue : Issue<AccessorRemovedIssueDefinition>
    {
        #region Public Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            List<Type> types = new List<Type>();

            // Only definitions with a non-empty Kind take part in matching member access nodes.
            if (Definition.Kind != "")
            {
                types.Add(typeof(MemberAccessExpressionSyntax));
            }

            return types;
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            if (symbol == null)
            {
                return false;
            }

            // Determine if the symbol is associated with the issue
            if (symbol.GetSignature().EndsWith(Definition.MemberSignature))
            {
                // For a property, only the left side of an assignment is a set and any other use a get.
                // The side of the assignment is checked in ValidateMatch.
                if (symbol is IPropertySymbol && Definition.MemberKind == "Property")
                {
                    switch (Definition.Kind)
                    {
                        case "Set":
                            return (originalNode.Parent is AssignmentExpressionSyntax);

                        case "Get":
                            return true;
                    }
                }
                else if (symbol is IEventSymbol && Definition.MemberKind == "Event")
                {
                    // Event matches need a parent assignment. The kind of assignment is checked in
                    // ValidateMatch.
                    if (originalNode.Parent is AssignmentExpressionSyntax)
                    {
                        switch (Definition.Kind)
                        {
                            case "Add":
                            case "Remove":
                                return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        /// <remarks>
        /// Used to recognize invalid syntax and ignore them.
        /// </remarks>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            // Apparently the case when symbol is null
            if (symbol == null)
            {
                return false;
            }

            // Determine if the symbol is associated with the issue
            if (symbol.GetSignature().EndsWith(Definition.MemberSignature))
            {
                // A property in an assignment is set on the left side only.
                if (symbol is IPropertySymbol && Definition.MemberKind == "Property" && originalNode.Parent is AssignmentExpressionSyntax assignment)
                {
                    return (assignment.Left == originalNode) == (Definition.Kind == "Set");
                }

                // "Add" is valid only for +=, "Remove" only for -=. All other cases are left
                // valid.
                if (symbol is IEventSymbol && Definition.MemberKind == "Event" && originalNode.Parent is AssignmentExpressionSyntax assignmentNode)
                {
                    switch (Definition.Kind)
                    {
                        case "Add":
                            return assignmentNode.Kind() == SyntaxKind.AddAssignmentExpression;

                        case "Remove":
                            return assignmentNode.Kind() == SyntaxKind.SubtractAssignmentExpression;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Gets instructions for resolving the issue.
        /// </summary>
        public override Instructions GetInstructions()
        {
            return Definition.GetInstructions();
        }

        #endregion
    }
}

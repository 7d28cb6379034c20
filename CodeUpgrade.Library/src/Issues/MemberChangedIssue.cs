using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Base for issues of changed members. A use is reported through a member access at the member access,
    /// otherwise at the name; a constructor at its creation or initializer, an indexer at its element access,
    /// and each declaration that overrides the member, with the uses of that override.
    /// </summary>
    public abstract class MemberChangedIssue<T> : Issue<T> where T : IIssueDefinition
    {
        #region Variables

        /// <summary>
        /// Types of the nodes that call a member, and of the declarations that override it.
        /// </summary>
        protected static readonly IEnumerable<Type> CallNodeTypes = new List<Type>
        {
            typeof(InvocationExpressionSyntax),
            typeof(ObjectCreationExpressionSyntax),
            typeof(ConstructorInitializerSyntax),
            typeof(MethodDeclarationSyntax)
        };

        #endregion


        #region Public Methods

        /// <summary>
        /// Gets the types of nodes with which the issue is compatible.
        /// </summary>
        public override IEnumerable<Type> GetCompatibleNodeTypes()
        {
            return new List<Type>
            {
                typeof(MemberAccessExpressionSyntax),
                typeof(IdentifierNameSyntax),
                typeof(ElementAccessExpressionSyntax),
                typeof(ObjectCreationExpressionSyntax),
                typeof(ConstructorInitializerSyntax),
                typeof(MethodDeclarationSyntax),
                typeof(PropertyDeclarationSyntax),
                typeof(IndexerDeclarationSyntax),
                typeof(EventFieldDeclarationSyntax)
            };
        }


        /// <summary>
        /// Determines whether the specified syntax tree node is associated with the issue.
        /// </summary>
        /// <param name="originalNode">Specified syntax tree node.</param>
        /// <param name="symbol">Symbol of the specified syntax tree node.</param>
        public override bool Matches(SyntaxNode originalNode, ISymbol symbol)
        {
            if (originalNode is MemberDeclarationSyntax)
            {
                return Overrides(symbol);
            }

            return IsMember(symbol) || Overrides(symbol);
        }


        /// <summary>
        /// Validates syntax tree node and symbol match.
        /// </summary>
        /// <param name="originalNode">Original syntax tree node.</param>
        /// <param name="symbol">Original symbol.</param>
        /// <returns>True if the match is valid or can't be determined.</returns>
        /// <remarks>
        /// The name of a member access is left out, because the use is reported at the member access itself.
        /// </remarks>
        public override bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            return !(originalNode.Parent is MemberAccessExpressionSyntax memberAccess && memberAccess.Name == originalNode);
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Determines whether the symbol is the changed member.
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        protected bool IsMember(ISymbol symbol)
        {
            if (symbol == null || symbol is ITypeSymbol || symbol is INamespaceSymbol)
            {
                return false;
            }

            // The original definition stands for the uses of a generic member or a member of a generic type.
            return symbol.OriginalDefinition.GetSignature() == RoslynSignatureConverter.FromKenticoFormat(GetSignature());
        }


        /// <summary>
        /// Determines whether the declared symbol overrides the changed member.
        /// </summary>
        /// <param name="symbol">Declared symbol to check.</param>
        protected bool Overrides(ISymbol symbol)
        {
            string signature = RoslynSignatureConverter.FromKenticoFormat(GetSignature());

            switch (symbol)
            {
                case IMethodSymbol method:
                    return method.Overrides(signature);

                case IPropertySymbol property:
                    return property.Overrides(signature);

                case IEventSymbol eventSymbol:
                    return eventSymbol.Overrides(signature);
            }

            return false;
        }


        /// <summary>
        /// Signature of the member.
        /// </summary>
        protected abstract string GetSignature();


        /// <summary>
        /// Kind of the member.
        /// </summary>
        protected abstract string GetKind();


        /// <summary>
        /// Declaring type kind of the member.
        /// </summary>
        protected abstract string GetDeclaringTypeKind();

        #endregion
    }
}

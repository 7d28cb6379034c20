/*
 * Abstract base for an upgrade issue. IssueFinder selects issues by their compatible node types
 * and Matches, then filters them per node with ValidateMatch. The rewriter calls Resolve, which by
 * default changes nothing and returns false.
 */
using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;

using Kentico.CodeUpgrade.Issues;

namespace Kentico.CodeUpgrade
{
    public abstract class Issue
    {
        public abstract IEnumerable<System.Type> GetCompatibleNodeTypes();

        public abstract bool Matches(SyntaxNode originalNode, ISymbol symbol);

        public virtual bool Resolve(ResolveParams resolveParams)
        {
            return false;
        }

        public virtual bool ValidateMatch(SyntaxNode originalNode, ISymbol symbol)
        {
            return true;
        }

        public abstract Instructions GetInstructions();
    }

    public abstract class Issue<T> : Issue where T : IIssueDefinition
    {
        public T Definition;
    }
}

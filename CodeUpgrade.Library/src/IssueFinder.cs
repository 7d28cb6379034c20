/*
 * Indexes issues by the syntax node types each one declares compatible, then reports which issues
 * match a given node. The result of Matches is cached by node type, parent type and symbol.
 * ValidateMatch is not cached and runs again on every call, so it can still reject a match node by
 * node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.CodeAnalysis;

namespace Kentico.CodeUpgrade
{
    public sealed class IssueFinder
    {
        private readonly Dictionary<Type, List<Issue>> mCompatibleIssues;

        /// <summary>
        /// Cache of Matches results. Two nodes of the same kind, under parents of the same kind,
        /// bound to an equal symbol, share one list.
        /// </summary>
        private readonly Dictionary<Tuple<Type, Type, ISymbol>, List<Issue>> mMatchingIssues;

        public IssueFinder(IEnumerable<Issue> issues)
        {
            mCompatibleIssues = new Dictionary<Type, List<Issue>>();
            mMatchingIssues = new Dictionary<Tuple<Type, Type, ISymbol>, List<Issue>>();
            foreach (var issue in issues)
            {
                var nodeTypes = issue.GetCompatibleNodeTypes();
                foreach (var nodeType in nodeTypes)
                {
                    if (!mCompatibleIssues.TryGetValue(nodeType, out var compatibleIssues))
                    {
                        compatibleIssues = new List<Issue>();
                        mCompatibleIssues.Add(nodeType, compatibleIssues);
                    }

                    compatibleIssues.Add(issue);
                }
            }
        }

        public IEnumerable<Issue> GetMatchingIssues(SyntaxNode originalNode, ISymbol symbol)
        {
            // We cache on not only the symbol but also the node type and
            // parent type, because those are also key in determining matches.
            var cacheKey = Tuple.Create(originalNode.GetType(), originalNode.Parent.GetType(), symbol);
            if (!mMatchingIssues.TryGetValue(cacheKey, out var matchingIssues))
            {
                if (!mCompatibleIssues.TryGetValue(originalNode.GetType(), out var compatibleIssues))
                {
                    // A node type with no compatible issue returns empty without filling the
                    // cache, so only this dictionary lookup repeats for it.
                    return Enumerable.Empty<Issue>();
                }
                // Matches sees only the first node that fills a cache entry; later nodes with the
                // same key reuse its answer.
                matchingIssues = compatibleIssues.Where(x => x.Matches(originalNode, symbol)).ToList();
                mMatchingIssues.Add(cacheKey, matchingIssues);
            }
            // The sequence is lazy, so ValidateMatch runs only as the caller enumerates it.
            return matchingIssues.Where(i => i.ValidateMatch(originalNode, symbol));
        }
    }
}

using System;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace Kentico.CodeUpgrade
{
    /// <summary>Helper extensions for CSharp symbols</summary>
    internal static class SymbolExtensions
    {
        /// <summary>
        /// This format yields fully qualified names with containing type, parameter types and
        /// return type, without the global namespace prefix, and must stay in step with the
        /// signatures compared against.
        /// </summary>
        private static readonly SymbolDisplayFormat mSymbolDisplayFormat = new SymbolDisplayFormat(
            SymbolDisplayGlobalNamespaceStyle.Omitted,
            SymbolDisplayTypeQualificationStyle.NameAndContainingTypesAndNamespaces,
            SymbolDisplayGenericsOptions.IncludeTypeParameters,
            SymbolDisplayMemberOptions.IncludeContainingType | SymbolDisplayMemberOptions.IncludeParameters | SymbolDisplayMemberOptions.IncludeType,
            SymbolDisplayDelegateStyle.NameOnly,
            SymbolDisplayExtensionMethodStyle.InstanceMethod,
            SymbolDisplayParameterOptions.IncludeType | SymbolDisplayParameterOptions.IncludeParamsRefOut,
            SymbolDisplayPropertyStyle.NameOnly,
            SymbolDisplayLocalOptions.IncludeType,
            SymbolDisplayKindOptions.None,
            SymbolDisplayMiscellaneousOptions.None);

        /// <summary>Gets symbols signature</summary>
        /// <param name="symbol">Symbol to get signature for</param>
        /// <returns>Symbols signature</returns>
        public static string GetSignature(this ISymbol symbol)
        {
            return symbol.ToDisplayString(mSymbolDisplayFormat);
        }

        /// <summary>Check if the symbol is the type with the given full name</summary>
        /// <param name="symbol">Symbol to check</param>
        /// <param name="fullName">Full name of the type in Kentico notation</param>
        /// <returns><c>true</c> if the symbol is the type, or its generic definition, or the constructor of the type that an attribute's name stands for</returns>
        public static bool IsType(this ISymbol symbol, string fullName)
        {
            if (symbol is IMethodSymbol method && method.MethodKind == MethodKind.Constructor)
            {
                symbol = method.ContainingType;
            }

            return symbol is INamedTypeSymbol type && type.GetGenericSignature() == RoslynSignatureConverter.FromKenticoFormat(fullName);
        }

        /// <summary>Check if the given method symbol overrides another method based on the given signature</summary>
        /// <param name="symbol">Symbol to check</param>
        /// <param name="signature">Signature to check for overriding</param>
        /// <returns><c>true</c> if the method overrides a method with the given signature</returns>
        public static bool Overrides(this IMethodSymbol symbol, string signature)
        {
            // Check all overriden methods
            while (symbol.IsOverride)
            {
                // The walk follows the whole override chain, so a match on any ancestor counts,
                // not only the direct base.
                symbol = symbol.OverriddenMethod;

                // A null overridden member ends the walk instead of throwing.
                if (symbol == null)
                {
                    break;
                }

                // The generic form is used so a constructed base method still compares by its open
                // definition.
                if (symbol.GetGenericSignature() == signature)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Check if the given property symbol overrides another property based on the given signature</summary>
        /// <param name="symbol">Symbol to check</param>
        /// <param name="signature">Signature to check for overriding</param>
        /// <returns><c>true</c> if the property overrides a property with the given signature</returns>
        public static bool Overrides(this IPropertySymbol symbol, string signature)
        {
            // Check all overriden properties
            while (symbol.IsOverride)
            {
                symbol = symbol.OverriddenProperty;

                if (symbol == null)
                {
                    break;
                }

                // Properties compare by plain signature, without the generic original-definition
                // step used for methods.
                if (symbol.GetSignature() == signature)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Check if the given event symbol overrides another event based on the given signature</summary>
        /// <param name="symbol">Symbol to check</param>
        /// <param name="signature">Signature to check for overriding</param>
        /// <returns><c>true</c> if the property overrides a event with the given signature</returns>
        public static bool Overrides(this IEventSymbol symbol, string signature)
        {
            // Check all overriden events
            while (symbol.IsOverride)
            {
                symbol = symbol.OverriddenEvent;

                if (symbol == null)
                {
                    break;
                }

                if (symbol.GetSignature() == signature)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Gets symbols constructor signature - this method generates class CTOR signature (only for non-generic constructors)</summary>
        /// <param name="symbol">Symbol to get signature for</param>
        /// <returns>Symbols CTOR signature</returns>
        public static string GetConstructorSignature(this IMethodSymbol symbol)
        {
            // Only constructors without type arguments are accepted; anything else throws.
            if (symbol.MethodKind != MethodKind.Constructor || symbol.TypeArguments.Length > 0)
            {
                throw new ArgumentException($"Argument {nameof(symbol)} must be a non-generic method of type '{MethodKind.Constructor}'");
            }

            // <- "CMS.OnlineMarketing.MacroEngine.SourceFile.SourceFile(int)"
            // -> "CMS.OnlineMarketing.MacroEngine.SourceFile.[ctor](int)"
            string result = symbol.GetGenericSignature();
            
            // The first '(' marks the start of the parameter list; the class name and the
            // constructor name both end before it.
            int k = result.IndexOf("(");
            // class name ends earlier, before "("

            if (k > 0)
            {
                // find the last dot before the parameter list
                int i = result.Remove(k).LastIndexOf(".");
                // Removing from the last dot up to '(' drops the repeated name, and then the first
                // '(' becomes ".[ctor](".
                if (i > 0 && k > i)
                {
                    result = result.Remove(i, k - i);
                    result = result.Replace("(", ".[ctor](");
                }
            }

            return result;
        }

        /// <summary>Gets symbols signature - if Type arguments is greater than one it search for an original definition of that symbol</summary>
        /// <param name="symbol">Symbol to get signature for</param>
        /// <returns>Symbols signature</returns>
        public static string GetGenericSignature(this IMethodSymbol symbol)
        {
            // Constructed generics map to their original definition so "Foo<int>" and
            // "Foo<string>" share the "Foo<T>" signature.
            if (symbol.TypeArguments.Length >= 1)
            {
                return symbol.OriginalDefinition.GetSignature();
            }
            else
            {
                return symbol.GetSignature();
            }
        }

        /// <summary>Gets symbols signature - if Type arguments is greater than one it search for an original definition of that symbol</summary>
        /// <param name="symbol">Symbol to get signature for</param>
        /// <returns>Symbols signature</returns>
        public static string GetGenericSignature(this INamedTypeSymbol symbol)
        {
            if (symbol.TypeArguments.Length >= 1)
            {
                return symbol.OriginalDefinition.GetSignature();
            }
            else
            {
                return symbol.GetSignature();
            }
        }

        /// <summary>Generates signature for symbol - if symbol has generic parameters it generates signature with generic parameters</summary>
        /// <param name="tsymbol">Symbol that signature is determined for</param>
        /// <returns>Symbols signature</returns>
        public static string GetGenericSignature(this ITypeSymbol tsymbol)
        {
            // Non-named types such as arrays or type parameters yield an empty signature.
            if (!(tsymbol is INamedTypeSymbol symbol))
            {
                return "";
            }
            else
            {
                return symbol.GetGenericSignature();
            }
        }
    }
}

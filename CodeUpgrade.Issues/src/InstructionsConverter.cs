/*
 * Turns short instruction codes into BBCode help text, and parses BBCode into a syntax tree
 * wrapped in Instructions. TranslateInstructions picks a message builder by the first word, feeds
 * it the remaining plain words, then lets key=value words extend the message. ParseInstructions
 * uses a lazily built parser whose tags cover those the messages emit. The static tables and
 * parser are only read after initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CodeKicker.BBCode;
using CodeKicker.BBCode.SyntaxTree;

using Kentico.CodeUpgrade.Issues;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Converts instructions from BBCode syntax to HTML for code resolvers.
    /// </summary>
    public static class InstructionsConverter
    {

        #region "Variables"

        /// <summary>
        /// Built by CreateParser on first access to Value, so one tag set is created once and
        /// reused by every ParseInstructions call.
        /// </summary>
        private static readonly Lazy<BBCodeParser> mParser = new Lazy<BBCodeParser>(CreateParser);

        /// <summary>
        /// Keyed by an instruction's first word; each builder gets the later words that contain no
        /// '=' and returns BBCode text. Builders that index prm[0] throw when no such word exists.
        /// For UseObjectQuery the string[] becomes the format argument array, so {0} takes only the
        /// first word.
        /// </summary>
        private static readonly Dictionary<string, Func<string[], string>> mTranslations = new Dictionary<string, Func<string[], string>>
        {
            {
                "UseObjectQuery",
                prm => String.Format("Use object query method [signature]{0}[/signature] instead. See [url]http://devnet.example/articles/dataquery-api[/url] for more information.", prm)
            },

            {
                "UseType",
                prm => $"You can use {prm[0].LowerCaseFirst()} [signature]{String.Join(" ", prm.Skip(1))}[/signature] instead."
            },

            {
                "UseMember",
                prm => $"You can use {prm[0].LowerCaseFirst()} [signature]{String.Join(" ", prm.Skip(1))}[/signature] instead."
            },

            {
                "UseCode",
                prm => String.Format("Instead, you can use [code]{0}[/code].", String.Join(" ", prm))
            },

            {
                "UseExternalLibrary",
                prm => String.Format("You can use 3rd party library [b]{0}[/b].", String.Join(" ", prm))
            },

            {
                "NoReplacement",
                prm => "The type or member is no longer supported. Please contact Kentico support if you need to find a replacement."
            },

            {
                "ListInfoRemoved",
                prm => "The ListInfo class was removed. Use UniGrid transformations instead."
            },

            {
                "DiscountLevelsRemoved",
                prm => "Discount levels were replaced by catalog discounts. Use catalog discounts API instead."
            },

            {
                "ShippingFreeLimitSettingRemoved",
                prm => "The Free shipping limit setting was removed. Use the Free shipping offers application and its API instead."
            },

            {
                "UseGeneralCheckDependencies",
                prm => String.Format("Use CheckDependencies method from Info object [signature]{0}[/signature] instead.", prm[0])
            },

            {
                "EnumFunctionsRemoved",
                prm => "Use [signature]EnumStringRepresentationExtensions[/signature] extension methods instead."
            },
            { "Hotfix",
                 prm=> String.Format("This is a bug fixed in hotfix {0}.", prm[0])
            },

            { "NotRelevant",
                prm => "This won't impact any functionality."
            },

            { "NotPublicUse",
                prm => "The type or member was never intended for public use. Please contact Kentico support if you need to find a replacement."
            }
        };

        /// <summary>
        /// Keyed, case-sensitively, by the text before '=' in a parameter word; each gets the
        /// message built so far plus the value and returns the extended message.
        /// </summary>
        private static readonly Dictionary<string, Func<string, string, string>> mParamTranslations = new Dictionary<string, Func<string, string, string>>
        {
            {
                "Doc", (instr, link) => String.Format("{0} Documentation: [url]{1}[/url]", instr, link)
            }
        };

        #endregion "Variables"


        #region "Public methods"

        /// <summary>
        /// Converts instructions in BBCode syntax to text which can be used in website resulution. Add new instructions to mTranslations dictionary.
        /// </summary>
        /// <param name="instructions">Instructions in BBCode.</param>
        public static string TranslateInstructions(string instructions)
        {
            // Input whose first word is no known keyword, including an empty or all-space string,
            // comes back unchanged.
            string result = instructions;
            // Null input throws NullReferenceException here, outside the try block, so it is not
            // turned into FormatException.
            string[] splitBySpaces = instructions.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (splitBySpaces.Length > 0 && mTranslations.ContainsKey(splitBySpaces[0]))
            {
                string[] parameters;
                string[] instruction;
                try
                {
                    // Skip(1) drops the keyword after filtering, so "UseCode a b Doc=link" gives
                    // instruction ["a","b"] and parameters ["Doc=link"].
                    instruction = splitBySpaces.Where(x => !x.Contains('=')).Skip(1).ToArray();
                    parameters = splitBySpaces.Where(x => x.Contains('=')).ToArray();

                    result = mTranslations[splitBySpaces[0]].Invoke(instruction);
                    // Continuing the example, "Instead, you can use [code]a b[/code]." gains "
                    // Documentation: [url]link[/url]".
                    result = HandleParameters(result, parameters);
                }
                catch (Exception exception)
                {
                    // Any failure while building or adding parameters, such as a missing required
                    // word, surfaces as FormatException carrying the full input and the original
                    // exception.
                    throw new FormatException("Invalid format of instructions: " + instructions, exception);
                }
            }

            return result;
        }


        /// <summary>
        /// Converts string in BBCode to an instance of <see cref="Instructions"/> class.
        /// </summary>
        /// <param name="instructions">String in BBCode.</param>
        public static Instructions ParseInstructions(string instructions)
        {
            return new Instructions(mParser.Value.ParseSyntaxTree(instructions));
        }


        #endregion "Public methods"


        #region "Private methods"

        private static string HandleParameters(string instructions, IEnumerable<string> parameters)
        {
            foreach (string param in parameters)
            {
                // Count 2 splits only at the first '=', so a URL value keeps its own '='
                // characters; paramSplit[1] exists because only words containing '=' are passed
                // in.
                string[] paramSplit = param.Split(new[] { '=' }, 2);
                // Unknown keys are skipped; known keys apply in input order, each wrapping the
                // previous result.
                if (mParamTranslations.ContainsKey(paramSplit[0]))
                {
                    instructions = mParamTranslations[paramSplit[0]].Invoke(instructions, paramSplit[1]);
                }
            }
            return instructions;
        }

        private static BBCodeParser CreateParser()
        {
            // The url tag's ${content} placeholder places the element's content into the href.
            return new BBCodeParser(new[]
            {
                new BBTag("signature", "<pre>", "</pre>"),
                new BBTag("name", "<code>", "</code>"),
                new BBTag("code", "<pre>", "</pre>"),
                new BBTag("b", "<strong>", "</strong>"),
                new BBTag("url", "<a href=\"${content}\">", "</a>"),
                new BBTag("p", "<p>", "</p>"),
        });
        }

        #endregion "Private methods"
    }
}

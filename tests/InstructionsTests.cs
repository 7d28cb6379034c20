/*
 * Checks how issue instructions become text and HTML. InstructionsConverter parses bracket tags
 * into a tree that renders with or without markup. TranslateInstructions expands keyword
 * instructions such as UseCode into tagged sentences, a definition combines both into its message,
 * and IssueLoader turns a resolutions file into issue definitions. The converter and the loader
 * are static, so each test calls them directly with literal input.
 */
using System;
using System.IO;
using System.Linq;

using CodeKicker.BBCode;
using Kentico.CodeUpgrade.Issues;
using Xunit;

namespace CodeUpgrade.Tests
{
    public class InstructionsTests
    {
        [Fact]
        public void ParsedInstructionsGiveTextAndHtml()
        {
            // The signature tag becomes pre, b becomes strong, and url becomes a link whose href
            // is the tag's own text; ToText drops every tag and keeps only the text between tags.
            var instructions = InstructionsConverter.ParseInstructions("Class [signature]A.B[/signature] [b]was sealed[/b]. See [url]http://x/y[/url]");

            Assert.Equal("Class A.B was sealed. See http://x/y", instructions.ToText());
            Assert.Equal("Class <pre>A.B</pre> <strong>was sealed</strong>. See <a href=\"http://x/y\">http://x/y</a>", instructions.ToHtml());
        }

        [Fact]
        public void ParserEncodesTextAndKeepsUnregisteredBrackets()
        {
            // [ctor] names no registered tag, so it stays literal text inside the signature, while
            // the < in the code text comes out encoded as &lt;.
            var instructions = InstructionsConverter.ParseInstructions("[code]a < b[/code] [signature]A.[ctor](int)[/signature]");

            Assert.Equal("<pre>a &lt; b</pre> <pre>A.[ctor](int)</pre>", instructions.ToHtml());
        }

        /// <summary>
        /// Each case fails in its own way: [b] is never closed; [u] is not registered, so its
        /// opening stays text and [/u] then closes nothing; [/code] does not match the open [b].
        /// </summary>
        [Theory]
        [InlineData("[b]open")]
        [InlineData("[u]x[/u]")]
        [InlineData("[b]x[/code]")]
        public void ParserRejectsUnknownAndUnclosedTags(string text)
        {
            Assert.Throws<BBCodeParsingException>(() => InstructionsConverter.ParseInstructions(text));
        }

        [Fact]
        public void DefinitionBuildsItsInstructions()
        {
            // Instructions holds the keyword form; GetInstructions translates UseCode Foo() into a
            // code sentence and places it after the class-sealed message, as the expected HTML
            // shows.
            var definition = new ClassSealedIssueDefinition { FullName = "A.B", Instructions = "UseCode Foo()" };

            Assert.Equal("Class <pre>A.B</pre> <strong>was sealed</strong>. Instead, you can use <pre>Foo()</pre>.", definition.GetInstructions().ToHtml());
        }

        [Fact]
        public void TranslationsApplyParametersAndRejectMissingWords()
        {
            // UseType takes a kind and a full name and yields a sentence with a signature tag; a
            // trailing Doc= parameter adds a documentation link after the main sentence.
            Assert.Equal("You can use class [signature]A.B[/signature] instead.", InstructionsConverter.TranslateInstructions("UseType Class A.B"));
            Assert.Equal("Instead, you can use [code]Foo()[/code]. Documentation: [url]http://d/?a=1[/url]", InstructionsConverter.TranslateInstructions("UseCode Foo() Doc=http://d/?a=1"));
            // Text that starts with no known keyword passes through unchanged, tags included.
            Assert.Equal("Plain [b]text[/b]", InstructionsConverter.TranslateInstructions("Plain [b]text[/b]"));

            // Hotfix given without the word it expects reads past the end of its parameters, which
            // surfaces as a FormatException wrapping the IndexOutOfRangeException.
            var exception = Assert.Throws<FormatException>(() => InstructionsConverter.TranslateInstructions("Hotfix"));
            Assert.IsType<IndexOutOfRangeException>(exception.InnerException);
        }

        [Fact]
        public void LoaderSplitsRenamedMovesAndSkipsIrrelevantResolutions()
        {
            // The file holds four resolutions: a move that also renames (Old to New), a move that
            // keeps the name Same, a removal whose instructions are NotRelevant, and a
            // CLASS_SEALED with no parameters.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<Resolutions>
  <Resolution><Type>TYPE_MOVED</Type><Parameters>
    <Parameter Name=""Kind"" Value=""Class"" /><Parameter Name=""FullName"" Value=""A.Old"" /><Parameter Name=""CurrentFullName"" Value=""B.New"" />
  </Parameters></Resolution>
  <Resolution><Type>TYPE_MOVED</Type><Parameters>
    <Parameter Name=""Kind"" Value=""Class"" /><Parameter Name=""FullName"" Value=""A.Same"" /><Parameter Name=""CurrentFullName"" Value=""B.Same"" />
  </Parameters></Resolution>
  <Resolution><Type>MEMBER_REMOVED</Type><Parameters>
    <Parameter Name=""Signature"" Value=""System.Void A.B.C()"" /><Parameter Name=""Instructions"" Value=""NotRelevant"" />
  </Parameters></Resolution>
  <Resolution><Type>CLASS_SEALED</Type></Resolution>
</Resolutions>");

            var definitions = IssueLoader.LoadAllIssuesFromFile(file);
            // The file is deleted before the asserts, so a failing assertion still leaves no temp
            // file behind.
            File.Delete(file);

            // The renaming move yields a moved definition followed by a name-changed one, and the
            // same-name move yields only a moved one; the last two resolutions yield nothing,
            // which gives three definitions in this order.
            Assert.Equal(new[] { typeof(TypeMovedIssueDefinition), typeof(TypeNameChangedIssueDefinition), typeof(TypeMovedIssueDefinition) }, definitions.Select(d => d.GetType()));
            // CurrentName is the last segment of CurrentFullName, B.New.
            Assert.Equal("New", ((TypeNameChangedIssueDefinition)definitions[1]).CurrentName);
            Assert.Equal("B.Same", ((TypeMovedIssueDefinition)definitions[2]).CurrentFullName);
        }
    }
}

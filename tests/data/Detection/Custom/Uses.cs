/*
 * Sample code for the detection test. Each line the program must report ends with a comment naming
 * the issue types expected there, one entry per expected report, and every line without such a
 * comment must produce no report. The test compares the sorted line:type pairs of the report with
 * these comments and also checks the columns of a few of them.
 */
using System;
using Old.Removed; // NamespaceRemovedIssue
using Platform;

namespace Custom
{
    /// <summary>
    /// Reported at SealedBase in the base list, column 28.
    /// </summary>
    public class Derived : SealedBase // ClassSealedIssue
    {
    }

    public class CustomApi : Api
    {
        /// <summary>
        /// A base constructor call also counts as a use of the removed parameters.
        /// </summary>
        public CustomApi() : base("name", 1) // ParametersRemovedIssue
        {
        }

        public override void Overridable() // MemberRemovedIssue
        {
            base.Overridable(); // MemberRemovedIssue
        }
    }

    public class Uses
    {
        private RemovedType mRemoved; // TypeRemovedIssue
        /// <summary>
        /// The issue is named twice, so this line must be reported twice, while MadeStatic.Run
        /// below is not reported at all.
        /// </summary>
        private MadeStatic mStatic = new MadeStatic(); // ClassMadeStaticIssue, ClassMadeStaticIssue

        /// <summary>
        /// The return type and the qualified parameter type are two separate reports on one line.
        /// </summary>
        public RenamedType Get(Platform.MovedType moved) // TypeNameChangedIssue, TypeMovedIssue
        {
            // This line has no comment, so neither var nor Thing may be reported.
            var unused = new Thing();
            var count = RemovedType.Count; // TypeRemovedIssue
            object o = typeof(ResignedEnum); // EnumerationResignedIssue
            ResignedClass.Run(); // ClassResignedIssue
            MadeStatic.Run();
            return (RenamedType)null; // TypeNameChangedIssue
        }

        public void Members(Api api)
        {
            // Reported at column 13, where api begins.
            api.RemovedMethod(); // MemberRemovedIssue
            Api.MovedMethod(); // MemberMovedIssue
            api.RenamedProperty = "x"; // MemberNameChangedIssue
            int r = api.ReturnChanged(); // ReturnTypeChangedIssue
            string v = api.GetValue(); // MethodConvertedToPropertyIssue
            v = api.Value; // PropertyConvertedToMethodIssue
            api.Instance(); // MemberMadeStaticIssue
            Api.Shared(); // MemberMadeInstancecIssue
            api.Added(); // MemberAddedIssue
            api.Unknown(); // UnknownIssue
            // Reading through the indexer reports as a removed member.
            v = api[0]; // MemberRemovedIssue
            var created = new Api("name", 2); // ParametersRemovedIssue
            api.Params(1, 2); // ParametersRemovedIssue
            api.Reordered(1, "b"); // ParametersReorderedIssue
            // Only the call with a named argument reports, at count; the positional call below
            // does not.
            api.Named(count: 3); // ParameterNameChangedIssue
            api.Named(4);
            // Passing the field by ref reports the field-to-property change; the plain read below
            // does not.
            api.Fill(ref api.Field); // FieldConvertedToPropertyIssue
            int field = api.Field;
            // Subscribing reports a removed accessor and unsubscribing does not; likewise, for
            // Gauge, setting Level and reading Reading report, while the opposite uses do not.
            api.Changed += OnChanged; // AccessorRemovedIssue
            api.Changed -= OnChanged;
            Color c = Color.Red; // EnumerationElementRemovedIssue
            c = Color.Green; // EnumerationElementNameChangedIssue
            var g = new Gauge();
            g.Level = r; // AccessorRemovedIssue
            r = g.Level;
            r = g.Reading; // AccessorRemovedIssue
            g.Reading = r;
        }

        private void OnChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The attribute is reported whether it is written without or with its Attribute suffix.
        /// </summary>
        [Tag] // TypeRemovedIssue
        private void Tagged([TagAttribute(1)] int value) // TypeRemovedIssue
        {
        }
    }
}

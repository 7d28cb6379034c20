using System;
using Platform;

namespace Custom
{
    public class Resolved
    {
        // The simple name gets a using, the qualified one the new namespace.
        private MovedType mMoved; // TypeMovedIssue
        private Platform.MovedType mQualified; // TypeMovedIssue

        public void Use(Api api)
        {
            api.RenamedProperty = /* kept */ "x"; // MemberNameChangedIssue
            Api.MovedMethod(); // MemberMovedIssue
            api.Named(count: 3); // ParameterNameChangedIssue
            Color c = Color.Green; // EnumerationElementNameChangedIssue
            RenamedType renamed = null; // TypeNameChangedIssue
            var both = new Platform.MovedAndRenamed(); // TypeMovedIssue, TypeNameChangedIssue
            int count = Platform.MovedType.Count; // TypeMovedIssue
            api.RemovedMethod(); // MemberRemovedIssue
        }
    }

    public class Derived : Api
    {
        public override void Overridable() // MemberNameChangedIssue
        {
        }
    }
}

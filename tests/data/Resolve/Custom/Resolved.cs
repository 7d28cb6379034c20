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
            Widget.Ping(); // MemberMovedIssue
            Box<int> box = new Box<int>(); // TypeNameChangedIssue, TypeNameChangedIssue
            Box<string>.Make(); // TypeNameChangedIssue
            string label = new Mine().Label; // MemberNameChangedIssue
            api.RemovedMethod(); // MemberRemovedIssue
        }
    }

    public class Derived : Api
    {
        public override void Overridable() // MemberNameChangedIssue
        {
        }
    }

    public class Mine : Widget
    {
        public override string Label => "x"; // MemberNameChangedIssue

        private string Show()
        {
            return this.Label + Label; // MemberNameChangedIssue, MemberNameChangedIssue
        }
    }
}

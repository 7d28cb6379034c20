/*
 * Builds a fixed list of two issue definitions, one for a renamed method and one for a moved
 * class. GetIssues uses it when no resolutions archive path is set.
 */
using System;
using System.Collections.Generic;
using Kentico.CodeUpgrade.Issues;

namespace Kentico.CodeUpgrade.Sandbox
{
    class SampleIssues
    {
        public static List<Issue> GetSampleIssues()
        {
            var issues = new List<Issue>();

            // Describes a method whose signature uses the name GetDomain and whose current name is
            // GetHost.
            issues.Add(new MemberNameChangedIssue {
                Definition = new MemberNameChangedIssueDefinition {
                    Kind = "Method",
                    Signature = "System.String CMS.Helpers.UrlHelper.GetDomain(System.String)",
                    CurrentName = "GetHost" }
            });

            // Describes a class that moved from one namespace to another and keeps its simple
            // name.
            issues.Add(new TypeMovedIssue
            {
                Definition = new TypeMovedIssueDefinition
                {
                    Kind = "Class",
                    FullName = "CMS.SamplePlatform.TypeMoved.ClassMoved",
                    CurrentFullName = "CMS.SamplePlatform.TypeMovedHere.ClassMoved",
                }
            });

            return issues;
        }
    }
}

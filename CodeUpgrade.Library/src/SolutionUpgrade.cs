using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.MSBuild;
using Microsoft.CodeAnalysis.Text;
using System.Collections.Concurrent;
using System.Reflection;
using System.Web.Compilation;
using System.Web;

using Kentico.CodeUpgrade.Helpers;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Defines the upgrade of a VS solution.
    /// </summary>
    public sealed class SolutionUpgrade
    {
        #region "Variables"

        /// <summary>
        /// Holds the name as set; the encoding is resolved from it on first use and then cached in
        /// mOutputEncoding.
        /// </summary>
        private string mOutputEncodingName;
        private Encoding mOutputEncoding;

        private readonly IssueFinder mIssueFinder;
        private readonly ISolutionUpgradeListener mUpgradeListener;
        private readonly SolutionUpgradeMode mMode;

        /// <summary>
        /// Constants.
        /// </summary>
        private const string INDENT = "  ";
        private const string MARKUP_SUFFIX = ".markup.cs";
        private const string VISUALSTUDIO_VERSION = "15.0";

        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the path to the VS Tools installation folder.
        /// </summary>
        public string VSToolsPath { get; set; }


        /// <summary>
        /// Gets or sets the name of encoding to use when writing upgraded code.
        /// </summary>
        public string OutputEncodingName
        {
            get
            {
                return mOutputEncodingName;
            }
            set
            {
                mOutputEncodingName = value;
                // Clears the cached encoding so the next write resolves it again from the new
                // name.
                mOutputEncoding = null;
            }
        }


        /// <summary>
        /// Gets or sets web sites to process. Web sites should be specified by their relative paths.
        /// </summary>
        /// <remarks>
        /// Relative paths needed for VB web sites to work. Converting C# web sites into corresponding projects instead.
        /// </remarks>
        public List<string> WebSites { get; private set; }


        /// <summary>
        /// Gets or sets the level of detail the <see cref="SolutionUpgrade"/> writes into output. Available levels are None, Brief and Max.
        /// </summary>
        public int VerboseLevel { get; set; }

        /// <summary>
        /// Gets or sets the folder where all cs files will be written to upon completion.
        /// </summary>
        public string OutputFolder { get; set; }


        /// <summary>
        /// Gets or sets names of regions which may contain code not present in the converted web site, and need to be processed too.
        /// </summary>
        public IEnumerable<string> CustomRegionNames { get; set; }


        /// <summary>
        /// Gets the encoding to use when writing upgraded code.
        /// </summary>
        private Encoding OutputEncoding => mOutputEncoding ?? (mOutputEncoding = ResolveEncoding(OutputEncodingName));

        #endregion

        #region "Constructors"

        /// <summary>
        /// Default construcor.
        /// </summary>
        /// <param name="issueFinder">Finds code issues.</param>
        /// <param name="upgradeListener">Listens to solution upgrade progress.</param>
        /// <param name="mode">Solution upgrade mode.</param>
        public SolutionUpgrade(IssueFinder issueFinder, ISolutionUpgradeListener upgradeListener, SolutionUpgradeMode mode)
        {
            if (issueFinder == null)
            {
                throw new ArgumentNullException(nameof(issueFinder));
            }

            if (upgradeListener == null)
            {
                throw new ArgumentNullException(nameof(upgradeListener));
            }

            this.mIssueFinder = issueFinder;
            this.mUpgradeListener = upgradeListener;
            this.mMode = mode;

            // Starts empty, so Execute adds no temporary projects unless callers fill this list
            // first.
            WebSites = new List<string>();
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Executes the solution upgrade.
        /// </summary>
        /// <param name="solutionFilePath">Path of the solution file.</param>
        public void Execute(string solutionFilePath)
        {
            // Every failure, including one when the solution cannot be opened, is logged through
            // the listener and not rethrown, so the caller cannot tell success from failure by
            // exceptions.
            try
            {
                ExecuteInternal(solutionFilePath);
            }
            catch (Exception ex)
            {
                mUpgradeListener.LogError("Could not upgrade solution.", ex);
            }
        }


        /// <summary>
        /// Executes the actual solution upgrade.
        /// </summary>
        /// <param name="solutionFilePath">Path of the solution file.</param>
        private void ExecuteInternal(string solutionFilePath)
        {
            // Blocks on the async open; the properties pin the tools version so MSBuild can
            // evaluate the project files.
            Solution solution = MSBuildWorkspace
                .Create(GetWorkspaceProperties())
                .OpenSolutionAsync(solutionFilePath).Result;

            // Web sites are added before the loop so they are processed like any other C# project.
            var tempWebSiteProjects = AddWebSiteProjects(ref solution);
            var changedDocuments = new HashSet<DocumentId>();

            // ProjectIds is read from the solution as it was when the loop started. Each step
            // below returns a new immutable solution, so it is passed by ref to carry the changes
            // forward.
            foreach (var projectId in solution.ProjectIds)
            {
                var project = solution.GetProject(projectId);
                if (project.Language != LanguageNames.CSharp)
                {
                    continue;
                }

                VerboseOutput(Verbosity.BRIEF, "Processing project '{0}' ...", project.Name);
                // Order matters: references must be in place before semantic models are built, and
                // the markup documents must exist before ProcessCode so they get rewritten in the
                // same pass.
                EnsureReferences(ref solution, ref project);
                var tempMarkupClasses = ExtractMarkup(ref solution, ref project);
                ProcessCode(ref solution, ref project, changedDocuments);
                UpdateMarkup(ref solution, ref project, tempMarkupClasses, changedDocuments);
                VerboseOutput(Verbosity.BRIEF, "Project '{0}' finished", project.Name);
                VerboseNewLine(Verbosity.BRIEF);
            }

            // Removes the temporary web site projects from the in-memory solution only. Nothing is
            // written back to disk from it.
            foreach (var webSiteProjectId in tempWebSiteProjects)
            {
                solution = solution.RemoveProject(webSiteProjectId);
            }
        }


        /// <summary>
        /// Gets properties to use when opening a solution.
        /// </summary>
        /// <returns>Properties to use when opening a solution.</returns>
        private Dictionary<string, string> GetWorkspaceProperties()
        {
            var properties = new Dictionary<string, string>
            {
                ["VisualStudioVersion"] = VISUALSTUDIO_VERSION
            };

            // VSToolsPath is passed only when set, so MSBuild otherwise works out its own value.
            if (!string.IsNullOrEmpty(VSToolsPath))
            {
                properties.Add("VSToolsPath", VSToolsPath);
            }

            return properties;
        }


        /// <summary>
        /// Adds temporary projects for defined web sites to the specified MSBuild solution.
        /// </summary>
        /// <param name="solution">Solution to add web site projects to.</param>
        /// <returns>List of IDs of the added web site projects.</returns>
        private IEnumerable<ProjectId> AddWebSiteProjects(ref Solution solution)
        {
            string solutionRootPath = Path.GetDirectoryName(solution.FilePath);
            // Paths are compared case-insensitively after being made full, so two spellings of the
            // same folder give one project. The counter grows only for new sites, so names run
            // Website1, Website2 and so on.
            var existingWebSites = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            var webSiteProjectIds = new List<ProjectId>();

            int i = 1;

            foreach (string webSite in WebSites)
            {
                VerboseOutput(Verbosity.BRIEF, "Adding web site '{0}' ...", webSite);

                string webSitePath = Path.GetFullPath(Path.Combine(solutionRootPath, webSite)).TrimEnd('\\', '/');
                if (existingWebSites.Add(webSitePath))
                {
                    string projectName = $"Website{i++:D}";
                    var projectId = ProjectId.CreateNewId();
                    // The project file does not exist on disk; the path only gives the project a
                    // root folder that ProcessCode and EnsureReferences use for relative paths and
                    // for /bin.
                    string projectFilePath = Path.Combine(webSitePath, projectName + ".csproj");
                    var projectInfo = ProjectInfo.Create(projectId, VersionStamp.Default, projectName, projectName, LanguageNames.CSharp, projectFilePath);

                    solution = solution.AddProject(projectInfo);
                    var project = solution.GetProject(projectId);

                    string projectRootPath = Path.GetDirectoryName(project.FilePath);

                    string[] files = Directory.GetFiles(webSitePath, "*.cs", SearchOption.AllDirectories);

                    VerboseNewLine(Verbosity.MAX);
                    VerboseOutput(Verbosity.BRIEF, $"Adding documents ...");

                    foreach (string file in files)
                    {
                        VerboseOutput(Verbosity.MAX, INDENT + file.Substring(projectRootPath.Length));

                        string text = File.ReadAllText(file);
                        var documentId = DocumentId.CreateNewId(project.Id);

                        solution = solution.AddDocument(documentId, Path.GetFileName(file), text, filePath: file);
                        // Each AddDocument returns a new solution, so the project is taken again
                        // from the latest snapshot to keep it current.
                        project = solution.GetDocument(documentId).Project;
                    }

                    VerboseOutput(Verbosity.BRIEF, "{0} documents added", files.Length);

                    // Adds references from the site's web.config. The updated project carries its
                    // solution, which is then taken back from it.
                    AddDefaultWebSiteReferences(ref project, webSitePath);

                    solution = project.Solution;
                    webSiteProjectIds.Add(projectId);
                }
            }
            return webSiteProjectIds;
        }


        /// <summary>
        /// Adds default references to ASP.NET website project's compilation section to the specified project.
        /// </summary>
        /// <param name="project">Project to add references to.</param>
        /// <param name="webSitePath">Path of the website's root directory.</param>
        private void AddDefaultWebSiteReferences(ref Project project, string webSitePath)
        {
            VerboseNewLine(Verbosity.MAX);
            VerboseOutput(Verbosity.BRIEF, $"Adding default web site references ...", project.Name);

            // Every site references mscorlib, which the machine's root web.config adds to the
            // assemblies of each site.
            project = project.AddMetadataReference(MetadataReference.CreateFromFile(typeof(object).Assembly.Location));

            var configuration = ProjectHelper.GetWebConfig(webSitePath);
            // If the section is missing or of another type, no references are added and nothing is
            // logged.
            var compilation = configuration.GetSection("system.web/compilation") as System.Web.Configuration.CompilationSection;

            if (compilation != null)
            {
                int addedReferencesCount = 0;

                // Assemblies that fail to load by name are skipped without a message, so the count
                // shows only the ones that loaded.
                foreach (System.Web.Configuration.AssemblyInfo info in compilation.Assemblies)
                {
                    try
                    {
                        var assembly = Assembly.ReflectionOnlyLoad(info.Assembly);
                        var reference = MetadataReference.CreateFromFile(assembly.Location);

                        project = project.AddMetadataReference(reference);

                        VerboseOutput(Verbosity.MAX, INDENT + info.Assembly);
                        addedReferencesCount++;
                    }
                    catch { }
                }

                VerboseOutput(Verbosity.BRIEF, "{0} references added", addedReferencesCount);
            }
        }


        /// <summary>
        /// Ensures web site (/bin) references.
        /// </summary>
        /// <param name="solution">Solution to ensure references in.</param>
        /// <param name="project">Project to ensure references in.</param>
        private void EnsureReferences(ref Solution solution, ref Project project)
        {
            // Assumes a Windows path separator and a bin folder next to the project file.
            string binPath = Path.GetDirectoryName(project.FilePath) + @"\bin";

            if (!Directory.Exists(binPath))
            {
                return;
            }

            var binFilePaths = Directory.GetFiles(binPath, "*.dll");
            if (!binFilePaths.Any())
            {
                return;
            }

            VerboseNewLine(Verbosity.MAX);
            VerboseOutput(Verbosity.BRIEF, "Ensuring /bin references ...");

            int addedReferencesCount = 0;

            foreach (var binFilePath in binFilePaths)
            {
                try
                {
                    // Only used as a test that the file is a loadable managed assembly; the loaded
                    // assembly itself is not kept.
                    Assembly.ReflectionOnlyLoadFrom(binFilePath);
                }
                catch
                {
                    // Filter-out incompatible native/.net dlls
                    continue;
                }

                var reference = MetadataReference.CreateFromFile(binFilePath);

                string assemblyName = Path.GetFileNameWithoutExtension(binFilePath);
                // If a project in the solution builds an assembly with the same name, the dll is
                // skipped when it is this project itself or is already a project reference, so the
                // same types are not referenced twice.
                var projectRef = solution.Projects.FirstOrDefault(x => x.AssemblyName == assemblyName);

                if (!project.MetadataReferences.Contains(reference) &&
                    !(projectRef != null && (projectRef.Id == project.Id || project.ProjectReferences.Any(x => x.ProjectId == projectRef.Id))))
                {
                    project = project.AddMetadataReference(reference);
                    solution = project.Solution;

                    VerboseOutput(Verbosity.MAX, INDENT + binFilePath.Substring(binPath.Length));
                    addedReferencesCount++;
                }
            }
            VerboseOutput(Verbosity.BRIEF, "{0} references added", addedReferencesCount);
        }


        /// <summary>
        /// Processes code in individual documents in the specified project.
        /// </summary>
        /// <param name="solution">Solution.</param>
        /// <param name="project">Project.</param>
        /// <param name="changedDocuments">Collection that changed documents will be added to.</param>
        private void ProcessCode(ref Solution solution, ref Project project, HashSet<DocumentId> changedDocuments)
        {
            string projectRootPath = Path.GetDirectoryName(project.FilePath);
            var customFileDiscovery = CreateCustomFileDiscovery(projectRootPath);

            VerboseNewLine(Verbosity.MAX);
            VerboseOutput(Verbosity.BRIEF, "Procesing code ...");

            int processedCount = 0;

            // Takes a snapshot of the ids, because the solution is replaced as documents are
            // rewritten.
            foreach (var documentId in project.DocumentIds.ToList())
            {
                string filePath = null;

                try
                {
                    var document = solution.GetDocument(documentId);
                    filePath = document.FilePath;

                    // Files outside the project root are skipped, because the relative path built
                    // from this prefix would be invalid for them.
                    if (!filePath.StartsWith(projectRootPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        VerboseOutput(Verbosity.BRIEF, $"Warning: Document '{filePath}' is not within the project path and will not be processed.");
                        continue;
                    }

                    string sourceFilePath = filePath;
                    // For an extracted markup file such as "Page.aspx.markup.cs", the custom-file
                    // check runs on "Page.aspx", the file the markup came from.
                    if (sourceFilePath.EndsWith(MARKUP_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
                    {
                        sourceFilePath = sourceFilePath.Substring(0, sourceFilePath.Length - MARKUP_SUFFIX.Length);
                    }

                    bool isCustomFile = customFileDiscovery.IsCustomFile(sourceFilePath);

                    // Files that are neither custom nor hold custom code are skipped. Files that
                    // only hold custom code are rewritten only inside CustomRegionNames.
                    if (!isCustomFile && !customFileDiscovery.ContainsCustomCode(filePath))
                    {
                        continue;
                    }

                    string message = filePath.Substring(projectRootPath.Length);
                    VerboseOutput(Verbosity.MAX, INDENT + message);

                    var oldRoot = document.GetSyntaxRootAsync().Result;
                    var model = document.GetSemanticModelAsync().Result;

                    var rewriter = CreateSyntaxRewriter(model);
                    rewriter.IsCustomFile = isCustomFile;

                    if (!isCustomFile)
                    {
                        rewriter.ProcessOnlyRegions = CustomRegionNames;
                    }

                    // The rewriter may replace the solution and document through the ref
                    // arguments. In other modes it only reports issues, and the tree it returns is
                    // thrown away.
                    var newRoot = rewriter.Process(ref solution, ref document, oldRoot);

                    if (mMode == SolutionUpgradeMode.ResolveIssues && rewriter.CodeHasChanged)
                    {
                        solution = solution.WithDocumentSyntaxRoot(documentId, newRoot);
                        changedDocuments.Add(documentId);

                        if (!string.IsNullOrEmpty(OutputFolder))
                        {
                            string newCode = newRoot.GetText().ToString();

                            // Markup documents are always written in place so UpdateMarkup can
                            // read them back from disk. Other files go to the output folder under
                            // their relative path.
                            if (filePath.EndsWith(MARKUP_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
                            {
                                WriteNewCode(filePath, newCode);
                            }
                            else
                            {
                                WriteNewCode(project, message, newCode);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string message = $"Error processing document '{(string.IsNullOrEmpty(filePath) ? documentId.ToString() : filePath)}'";
                    mUpgradeListener.LogError(message, ex);
                }

                // Errored documents still count as processed; skipped ones do not.
                processedCount++;
            }

            VerboseOutput(Verbosity.BRIEF, "{0} files processed", processedCount);
        }


        /// <summary>
        /// Resolves <see cref="Encoding"/> with the specified name. 
        /// Returns the default encoding (UTF-8) if the name is null or empty, or if the encoding name is invalid.
        /// </summary>
        /// <param name="name">Name of the encoding.</param>
        /// <returns>The resolved encoding.</returns>
        private static Encoding ResolveEncoding(string name)
        {
            // Falls back to UTF-8 for a blank name, and also for an unknown name, which makes
            // GetEncoding throw ArgumentException.
            var encoding = Encoding.UTF8;

            if (!string.IsNullOrWhiteSpace(name))
            {
                try
                {
                    encoding = Encoding.GetEncoding(name);
                }
                catch (ArgumentException)
                {
                }
            }

            return encoding;
        }


        /// <summary>
        /// Writes new code to the specified file path.
        /// </summary>
        /// <param name="path">Full file path.</param>
        /// <param name="newCode">New file content to write.</param>
        private void WriteNewCode(string path, string newCode)
        {
            File.WriteAllText(path, newCode, OutputEncoding);
        }


        /// <summary>
        /// Writes new code to the output folder.
        /// </summary>
        /// <param name="project">Project containing the file.</param>
        /// <param name="relativePath">Relative path of the file in the project.</param>
        /// <param name="newCode">New file content to write.,</param>
        private void WriteNewCode(Project project, string relativePath, string newCode)
        {
            // The relative path starts with a directory separator. It is trimmed, because Path.Combine
            // would otherwise treat it as rooted and drop the output folder.
            string path = Path.Combine(OutputFolder, project.Name, relativePath.Trim('\\', '/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            WriteNewCode(path, newCode);
        }


        /// <summary>
        /// Extracts embedded markup in ASP.NET user controls and pages (.ascx.cs and .aspx.cs, respectively) into temporary markup classes.
        /// </summary>
        /// <param name="solution">Solution of the project.</param>
        /// <param name="project">Project to extract markup in.</param>
        /// <param name="excludedFiles">Files to exclude from markup extraction. No file is excluded by default.</param>
        /// <returns>Collection of the added documents.</returns>
        private List<Document> ExtractMarkup(ref Solution solution, ref Project project, IEnumerable<string> excludedFiles = null)
        {
            var excludedFilesSet = excludedFiles == null ? new HashSet<string>() : new HashSet<string>(excludedFiles, StringComparer.InvariantCultureIgnoreCase);

            string projectRootPath = Path.GetDirectoryName(project.FilePath);
            // Clears markup files left from an earlier run, so they are not found again as project
            // content.
            DeleteMarkupFiles(projectRootPath);

            var customFileDiscovery = CreateCustomFileDiscovery(projectRootPath);

            var customFiles = GetFiles(projectRootPath, "*.ascx", "*.aspx", "*.master")
                .Where(customFileDiscovery.ContainsCustomCode)
                .ToList();
            int extractedCount = 0;

            var addedDocuments = new List<Document>();

            if (customFiles.Any())
            {
                VerboseNewLine(Verbosity.MAX);
                VerboseOutput(Verbosity.BRIEF, "Extracting markup ...");

                foreach (string customFile in customFiles)
                {
                    if (!excludedFilesSet.Contains(customFile))
                    {
                        VerboseOutput(Verbosity.MAX, INDENT + customFile.Substring(projectRootPath.Length));
                        string markupCode = MarkupHelper.GetMarkupClass(customFile, projectRootPath, project.Name);

                        if (!string.IsNullOrEmpty(markupCode))
                        {
                            string markupCodeFile = customFile + MARKUP_SUFFIX;

                            // The file must exist on disk: UpdateMarkup reads the rewritten code
                            // from this path, not from the workspace.
                            File.WriteAllText(markupCodeFile, markupCode);

                            var documentId = DocumentId.CreateNewId(project.Id);
                            solution = solution.AddDocument(documentId, Path.GetFileName(markupCodeFile), markupCode, filePath: markupCodeFile);

                            var document = solution.GetDocument(documentId);
                            project = document.Project;
                            addedDocuments.Add(document);

                            extractedCount++;
                        }
                    }
                }

                VerboseOutput(Verbosity.BRIEF, "{0} files extracted", extractedCount);
            }

            return addedDocuments;
        }


        /// <summary>
        /// Updates and removes temporary markup classes.
        /// </summary>
        /// <param name="solution">Solution of the project.</param>
        /// <param name="project">Project to update markup in.</param>
        /// <param name="documents">Collection of documents to update.</param>
        /// <param name="changedDocuments">Collection of documents which have changed during upgrade.</param>
        private void UpdateMarkup(ref Solution solution, ref Project project, List<Document> documents, HashSet<DocumentId> changedDocuments)
        {
            if (documents.Any())
            {
                // In the other modes the extracted classes are only removed, without writing
                // anything back to markup.
                if (mMode != SolutionUpgradeMode.ResolveIssues)
                {
                    VerboseOutput(Verbosity.BRIEF, "Removing extracted markup ...");
                }
                else
                {
                    VerboseNewLine(Verbosity.MAX);
                    VerboseOutput(Verbosity.BRIEF, "Updating markup ...");
                }

                string projectRootPath = Path.GetDirectoryName(project.FilePath);

                foreach (var document in documents)
                {
                    string markupCodeFilePath = document.FilePath;

                    if (markupCodeFilePath.EndsWith(MARKUP_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Update markup
                        if (mMode == SolutionUpgradeMode.ResolveIssues && changedDocuments.Contains(document.Id))
                        {
                            // Removes the suffix to get the original markup file, whose content is
                            // merged with the rewritten class.
                            string customFile = markupCodeFilePath.Substring(0, markupCodeFilePath.Length - MARKUP_SUFFIX.Length);
                            string message = customFile.Substring(projectRootPath.Length);
                            VerboseOutput(Verbosity.MAX, INDENT + message);

                            string oldCode = File.ReadAllText(customFile);
                            string newMarkupCode = File.ReadAllText(markupCodeFilePath);
                            string newCode = MarkupHelper.GetNewMarkup(oldCode, newMarkupCode);

                            // The file is written only when the merge changed the text. Otherwise
                            // the original markup and its encoding stay as they were.
                            if (newCode != oldCode)
                            {
                                if (string.IsNullOrEmpty(OutputFolder))
                                {
                                    WriteNewCode(customFile, newCode);
                                }
                                else
                                {
                                    WriteNewCode(project, message, newCode);
                                }
                            }
                        }

                        // Delete temporary file
                        project = project.RemoveDocument(document.Id);
                        solution = project.Solution;

                        File.Delete(markupCodeFilePath);
                    }
                }

                // A final sweep deletes any markup files not tracked in the documents list.
                DeleteMarkupFiles(projectRootPath);
            }
        }


        /// <summary>
        /// Deletes all temporary markup files found within the project path.
        /// </summary>
        /// <param name="path">Project path.</param>
        private void DeleteMarkupFiles(string path)
        {
            var markupFiles = GetFiles(path, "*" + MARKUP_SUFFIX).ToList();
            if (markupFiles.Any())
            {
                VerboseOutput(Verbosity.BRIEF, "Deleting extracted markup files ...");

                foreach (string markupFile in markupFiles)
                {
                    File.Delete(markupFile);
                }

                VerboseOutput(Verbosity.BRIEF, "{0} files deleted", markupFiles.Count);
            }
        }


        /// <summary>
        /// Gets files within the project root path, conforming to the given search patterns.
        /// </summary>
        /// <param name="projectRoot">Root path of the project.</param>
        /// <param name="patterns">Collection of strings representing searach patterns.</param>
        /// <returns>Collection of file paths within the project root path that match any of the specified patterns.</returns>
        private IEnumerable<string> GetFiles(string projectRoot, params string[] patterns)
        {
            var files = new List<string>();

            if (Directory.Exists(projectRoot))
            {
                foreach (var pattern in patterns)
                {
                    // Patterns are applied one by one, so a file matching several patterns appears
                    // more than once.
                    files.AddRange(Directory.GetFiles(projectRoot, pattern, SearchOption.AllDirectories));
                }
            }

            return files;
        }


        /// <summary>
        /// Creates instance of ICustomFileDiscovery.
        /// </summary>
        /// <param name="projectRoot">Root path of the project.</param>
        /// <returns>Instance of ICustomFileDiscovery to use.</returns>
        private ICustomFileDiscovery CreateCustomFileDiscovery(string projectRoot)
        {
            return new CustomFileDiscoveryByChecksum(projectRoot, CustomFileDiscoveryByChecksum.DefaultChecksumPath);
        }


        /// <summary>
        /// Creates instance of ISyntaxRewriter.
        /// </summary>
        /// <param name="model">Semantic model to rewrite in.</param>
        /// <returns>Instance of ISyntaxRewriter to use.</returns>
        private ISyntaxRewriter CreateSyntaxRewriter(SemanticModel model)
        {
            return new SolutionUpgradeSyntaxRewriter(model, mIssueFinder, mUpgradeListener, mMode);
        }


        /// <summary>
        /// Writes a new line to the output.
        /// </summary>
        private void VerboseNewLine(int level)
        {
            // Level 1 prints in Brief and Max; level 2 prints only in Max.
            if (level <= VerboseLevel)
            {
                Console.WriteLine();
            }
        }


        /// <summary>
        /// Writes to the output depending on output level.
        /// </summary>
        private void VerboseOutput(int level, string output, params object[] parameters)
        {
            if (level <= VerboseLevel)
            {
                Console.WriteLine(output, parameters);
            }
        }


        #endregion
    }
}

// Stands in for Revit's API: the application, which opens the stand-in templates of stubs/templates and
// holds the documents that are open.
// Such a template is a text file: lines starting with '#' say what it is, every other line is one
// element, "<class> <name> [<BuiltInParameter> ...]", with the built-in parameters that it carries.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>
        /// The documents opened here and not closed yet.
        /// </summary>
        public DocumentSet Documents { get; } = new DocumentSet();
        /// <summary>
        /// Opens a template as a new document titled after the file's name, or gives null where
        /// there is no such file. A backslash in the path is a folder separator.
        /// </summary>
        public Document OpenDocumentFile(string fileName)
        {
            string path = fileName.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
            {
                return null;
            }
            Document document = new Document(this, Path.GetFileNameWithoutExtension(path));
            foreach (string line in File.ReadAllLines(path))
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                Element element = words[0] switch
                {
                    "SketchPlane" => new SketchPlane(),
                    "ViewSheet" => new ViewSheet(),
                    "ViewPlan" => new ViewPlan(),
                    _ => throw new InvalidDataException(path + ": no element class " + words[0])
                };
                element.Name = words[1];
                for (int i = 2; i < words.Length; i++)
                {
                    element.Parameters.Add(new Parameter(Enum.Parse<BuiltInParameter>(words[i]).ToString(), null));
                }
                document.addElement(element);
            }
            Documents.Items.Add(document);
            return document;
        }
        public void WriteJournalComment(string comment, bool timeStamp)
        {
            Console.Error.WriteLine(comment);
        }
    }
    /// <summary>
    /// The documents that an application holds open.
    /// </summary>
    public class DocumentSet
    {
        internal List<Document> Items { get; } = new List<Document>();
        public bool IsEmpty
        {
            get { return Items.Count == 0; }
        }
    }
}

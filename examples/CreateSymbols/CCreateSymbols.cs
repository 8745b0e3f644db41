/*
 * Runs a console walk-through of the symbol creation code against the template folder given first.
 * It parses TAG=text pairs and prints three text outline estimates for each tag. It then fills a
 * generic model with a text parameter and a visibility parameter for each tag, and turns that
 * model into a static 2D symbol under the given name. Next it opens the five other symbol kinds
 * and prints each view's fixed sketch plane. Every document it gets goes into one list, which is
 * closed unsaved at the end; null results are printed and skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Examples
{
    /// <summary>
    /// This example does the add-in's and Revit's part: it estimates the outlines of each tag's text
    /// and builds every kind of symbol document from the templates of a folder.
    /// Usage: CreateSymbols templateFolder symbolName [TAG=text ...]
    /// </summary>
    internal class CCreateSymbols
    {
        /// <summary>
        /// Text height in model units; it sizes every outline estimate, and doubled it is the
        /// vertical step between tags.
        /// </summary>
        private const double m_textSize = 0.25;

        public static int Main(string[] args)
        {
            List<string[]> tags = new List<string[]>();
            for (int i = 2; i < args.Length; i++)
            {
                // Splits at the first '=' only, so "NOTE=a=b" gives tag NOTE and text "a=b". An
                // argument without '=' gives a one-element array, which the check below rejects.
                tags.Add(args[i].Split('=', 2));
            }
            if (args.Length < 2 || tags.Exists(t => t.Length < 2))
            {
                Console.Error.WriteLine("usage: CreateSymbols <template folder> <symbol name> [TAG=text ...]");
                return 1;
            }
            // The true argument sends trace output, such as Trace.TraceError messages, to standard
            // error instead of standard output.
            Trace.Listeners.Add(new ConsoleTraceListener(true));
            CCreate2D creator = new CCreate2D(new Application(), args[0]);
            XYZ baseVec = new XYZ(1, 0, 0);
            XYZ upVec = new XYZ(0, 1, 0);

            for (int i = 0; i < tags.Count; i++)
            {
                string tag = tags[i][0];
                string text = tags[i][1];
                // Each tag is laid out two text heights below the one before it: with m_textSize
                // 0.25, tag 0 sits at y 0, tag 1 at -0.5 and tag 2 at -1.
                XYZ origin = new XYZ(0, -2 * i * m_textSize, 0);
                DataType dType = CTextAttribute.getAttributeType(tag);
                Console.WriteLine(tag + ": " + dType);
                printOutline("text note", new TextNoteCreationData(origin, baseVec, upVec, m_textSize, textAlignmentFlag.TOP, text).getBoundingBox());
                printOutline("top-aligned text attribute", new CTextAttribute(origin, baseVec, upVec, m_textSize, textAlignmentFlag.TOP, text, tag, dType).getBoundingBox());
                printOutline("model text", new ModelTextCreationData(origin, baseVec, upVec, m_textSize, textAlignmentFlag.TOP, text, tag, dType).getBoundingBox());
            }

            // Holds every document obtained, null ones included, so that the loop at the end
            // closes them all.
            List<Document> documents = new List<Document>();
            Document generic = creator.newGeneric2D();
            if (generic == null)
            {
                Console.WriteLine("newGeneric2D: null");
            }
            else
            {
                // The add-in's drawing code fills the generic model with a text parameter and a
                // Yes/No visibility switch for each tag.
                using (CTransaction tr = new CTransaction(generic, "Add tags"))
                {
                    tr.start();
                    foreach (string[] tag in tags)
                    {
                        // Tag names must differ from each other. The family manager throws on a
                        // second parameter of the same name, and each tag also takes its name with
                        // " Visibility" appended.
                        FamilyParameter textPar = generic.FamilyManager.AddParameter(tag[0], BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
                        generic.FamilyManager.Set(textPar, tag[1]);
                        generic.FamilyManager.AddParameter(tag[0] + " Visibility", BuiltInParameterGroup.PG_GENERAL, ParameterType.YesNo, false);
                    }
                    tr.commit();
                }
                // newStatic2D closes the generic model.
                Document symbolDoc = creator.newStatic2D(generic, args[1]);
                printStatic2D(symbolDoc);
                documents.Add(symbolDoc);
            }

            string[] names = { "newAnnotation2D", "newAirArrow", "newSymbolWithLabels2D", "newCircuitSymbol2D", "newDetailSymbol" };
            // All five documents are opened before any is printed, so names[i] must stay aligned
            // with opened[i].
            Document[] opened = { creator.newAnnotation2D(), creator.newAirArrow(), creator.newSymbolWithLabels2D(), creator.newCircuitSymbol2D(), creator.newDetailSymbol() };
            for (int i = 0; i < names.Length; i++)
            {
                Console.WriteLine(names[i] + ": " + (opened[i] == null ? "null" : opened[i].Title));
                if (opened[i] != null)
                {
                    // The template's first sketch plane, or null. Its id is printed beside each
                    // view so it can be compared with that view's fixed sketch plane.
                    Autodesk.Revit.DB.Element plane = new CSupport().getHostedElement(opened[i]);
                    foreach (Autodesk.Revit.DB.Element view in CElementIter.findElements(opened[i], typeof(View)))
                    {
                        Parameter fixedPar = view.get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE);
                        // A view without the parameter gives null, and a parameter holding no
                        // ElementId also reads as null; both print as unset.
                        ElementId fixedId = fixedPar == null ? null : fixedPar.AsElementId();
                        Console.WriteLine("  " + view.GetType().Name + " " + view.Name
                                          + ": VIEW_FIXED_SKETCH_PLANE " + (fixedId == null ? "unset" : fixedId.IntegerValue.ToString())
                                          + ", SketchPlane " + (plane == null ? "none" : plane.Id.IntegerValue.ToString()));
                    }
                }
                documents.Add(opened[i]);
            }

            foreach (Document doc in documents)
            {
                if (doc != null)
                {
                    doc.Close(false);
                }
            }
            return 0;
        }
        /// <summary>
        /// Prints the static 2D symbol's family and type, its family parameters and the instance's host.
        /// </summary>
        private static void printStatic2D(Document doc)
        {
            if (doc == null)
            {
                Console.WriteLine("newStatic2D: null");
                return;
            }
            // Takes the first family and the first instance; the document must hold at least one
            // of each, or the indexing throws.
            Family family = (Family)CElementIter.findElements(doc, typeof(Family))[0];
            FamilyInstance instance = (FamilyInstance)CElementIter.findElements(doc, typeof(FamilyInstance))[0];
            Console.WriteLine("newStatic2D: family " + family.Name + ", symbol " + instance.Symbol.Name);
            foreach (FamilyParameter famPar in doc.FamilyManager.Parameters)
            {
                // Counts as linked when the symbol's parameter of the same name is among the
                // family parameter's associated parameters. A symbol with no such parameter looks
                // it up as null, which reads as not linked.
                bool linked = famPar.AssociatedParameters.Contains(instance.Symbol.LookupParameter(famPar.Definition.Name));
                Console.WriteLine("  family parameter " + famPar.Definition.Name + " = " + doc.FamilyManager.CurrentType.AsString(famPar)
                                  + (linked ? ", linked to the symbol" : ", not linked"));
            }
            Console.WriteLine("  instance hosted on " + instance.Host.GetType().Name + " " + instance.Host.Id.IntegerValue);
        }
        private static void printOutline(string what, Outline outline)
        {
            Console.WriteLine("  " + what + ": " + formatPoint(outline.MinimumPoint) + " to " + formatPoint(outline.MaximumPoint));
        }
        private static string formatPoint(XYZ point)
        {
            // Invariant formatting keeps '.' as the decimal separator in every culture. "0.###"
            // drops trailing zeros, so 0.25 prints as 0.25, 1.0 as 1 and 0.12345 as 0.123.
            return FormattableString.Invariant($"({point.X:0.###}, {point.Y:0.###}, {point.Z:0.###})");
        }
    }
}

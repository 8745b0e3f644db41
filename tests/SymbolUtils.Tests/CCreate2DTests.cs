/*
 * Checks the family documents that CCreate2D builds, both from the templates folder beside the
 * test binaries and from one-off templates written into a temporary folder. xUnit creates a new
 * instance of this class for every test, so each test gets its own creator and its own temporary
 * folder. Dispose then deletes that folder and everything in it.
 */
using System;
using System.IO;
using System.Linq;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Xunit;

using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils.Creation;

namespace Welvidor.SymbolUtils.Tests
{
    /// <summary>
    /// Tests of the family documents that CCreate2D builds from the stand-in templates.
    /// </summary>
    public class CCreate2DTests : IDisposable
    {
        private readonly CCreate2D m_creator = new CCreate2D(new Application(), Path.Combine(AppContext.BaseDirectory, "templates"));
        private readonly string m_folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }
        /// <summary>
        /// Writes a template with these element lines into the temporary folder, and returns a
        /// creator on that folder.
        /// </summary>
        private CCreate2D creatorWith(string fileName, params string[] elements)
        {
            File.WriteAllLines(Path.Combine(m_folder, fileName), new[] { "# test template" }.Concat(elements));
            return new CCreate2D(new Application(), m_folder);
        }

        [Fact]
        public void genericAndDetailTemplatesOpenAndAFolderWithoutThemGivesNull()
        {
            Assert.Equal("Metric Generic Model", m_creator.newGeneric2D().Title);
            Assert.Equal("Detail_Item_Template", m_creator.newDetailSymbol().Title);
            // The temporary folder is still empty here, so both template lookups find no file and
            // give null.
            CCreate2D empty = new CCreate2D(new Application(), m_folder);
            Assert.Null(empty.newGeneric2D());
            Assert.Null(empty.newDetailSymbol());
        }

        [Fact]
        public void static2DLinksTheTextTagsAndPlacesTheInstanceOnTheSketchPlane()
        {
            Document generic = m_creator.newGeneric2D();
            FamilyManager manager = generic.FamilyManager;
            manager.Set(manager.AddParameter("SC", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false), "Main");
            manager.AddParameter("SC Visibility", BuiltInParameterGroup.PG_GENERAL, ParameterType.YesNo, false);
            manager.Set(manager.AddParameter("DL", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false), "2.5");
            manager.Set(manager.AddParameter("XX", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false), "free");

            Document doc = m_creator.newStatic2D(generic, "Pump");

            Family family = (Family)CElementIter.findElements(doc, typeof(Family)).Single();
            FamilyInstance instance = (FamilyInstance)CElementIter.findElements(doc, typeof(FamilyInstance)).Single();
            // The family and its one type are expected to take the symbol name with "_0" appended.
            Assert.Equal("Pump_0", family.Name);
            Assert.Equal("Pump_0", instance.Symbol.Name);
            Assert.Equal(1, family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR).AsInteger());
            Assert.Equal(0, family.get_Parameter(BuiltInParameter.SYMBOL_HOST_PARAM).AsInteger());
            // Of the four text parameters, only SC and its visibility switch are expected to carry
            // over; DL and XX are left out.
            Assert.Equal(new[] { "SC", "SC Visibility" }, doc.FamilyManager.Parameters.Select(p => p.Definition.Name));
            Assert.Equal("Main", doc.FamilyManager.CurrentType.AsString(doc.FamilyManager.Parameters[0]));
            // Each family parameter that carries over must be linked to exactly one parameter: the
            // instance symbol's parameter of the same name.
            Assert.Same(instance.Symbol.LookupParameter("SC"), Assert.Single(doc.FamilyManager.Parameters[0].AssociatedParameters));
            Assert.Same(instance.Symbol.LookupParameter("SC Visibility"), Assert.Single(doc.FamilyManager.Parameters[1].AssociatedParameters));
            Assert.Same(CElementIter.findElements(doc, typeof(SketchPlane)).Single(), instance.Host);
        }

        [Fact]
        public void static2DWithoutASketchPlaneGivesNullAndClosesItsDocument()
        {
            // The static template written here holds no elements, so it has no sketch plane to
            // host the instance.
            creatorWith("Static2DTemp.rfa");
            Application app = new Application();
            // The generic model comes from m_creator's own application, so app's document list
            // shows only what this creator opened from m_folder.
            Assert.Null(new CCreate2D(app, m_folder).newStatic2D(m_creator.newGeneric2D(), "Pump"));
            // An empty list means that the static template document opened under app was closed
            // before null was returned.
            Assert.True(app.Documents.IsEmpty);
        }

        [Fact]
        public void sheetAndPlanViewsAreFixedToTheSketchPlane()
        {
            Document[] docs = { m_creator.newAnnotation2D(), m_creator.newSymbolWithLabels2D(), m_creator.newCircuitSymbol2D(), m_creator.newAirArrow() };
            foreach (Document doc in docs)
            {
                Autodesk.Revit.DB.Element plane = CElementIter.findElements(doc, typeof(SketchPlane)).Single();
                Autodesk.Revit.DB.Element view = CElementIter.findElements(doc, typeof(View)).Single();
                Assert.Equal(plane.Id.IntegerValue, view.get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE).AsElementId().IntegerValue);
            }
        }

        [Fact]
        public void viewsWithoutTheParameterOrWithoutASketchPlaneStayUnset()
        {
            // Both templates go into the same folder, so the creator from the second call sees
            // both files.
            creatorWith("AnnotTemplate.rfa", "SketchPlane Ref_Level", "ViewSheet Sheet");
            CCreate2D creator = creatorWith("Magi_Air_Arrow.rfa", "ViewPlan Ref_Level VIEW_FIXED_SKETCH_PLANE");

            Document annotation = creator.newAnnotation2D();
            // The sheet carries no VIEW_FIXED_SKETCH_PLANE parameter, so there is nothing to set
            // and the lookup gives null.
            Assert.Null(CElementIter.findElements(annotation, typeof(View)).Single().get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE));
            Document arrow = creator.newAirArrow();
            // The plan view carries the parameter, but the template has no sketch plane, so the
            // parameter stays unset and reads as null.
            Assert.Null(CElementIter.findElements(arrow, typeof(View)).Single().get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE).AsElementId());
        }
    }
}

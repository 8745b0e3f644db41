/*
 * Describes text to be placed in family symbols and builds the family documents that receive it.
 * The three text classes are read-only carriers whose getBoundingBox methods estimate an
 * axis-aligned outline from origin, the base and up vectors, textSize and the character count, and
 * CTextAttribute also shifts that outline along upVec. CCreate2D shares one Revit application and
 * one template folder across its methods, each of which opens one .rfa template; four of them then
 * fix the sketch plane of every sheet or plan view to a hosted element through setSketchPlane.
 * newStatic2D does the most work: it takes a generic document such as the one newGeneric2D opens,
 * loads it into its own template, uses CTextAttribute.getAttributeType to pick which symbol
 * parameters become family parameters, and closes the generic document.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.ApplicationServices;

using Welvidor.RevitAPI.Element;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Creation
{
    /// <summary>
    /// This class holds the data needed to create a text note
    /// </summary>
    internal class TextNoteCreationData
    {
        /// <summary>
        /// Values are stored as passed and never validated; getBoundingBox uses baseVec as the
        /// width axis and upVec as the height axis, each scaled by textSize, so the result is in
        /// textSize units only when both vectors have unit length.
        /// </summary>
        private XYZ m_origin;
        private XYZ m_baseVec;
        private XYZ m_upVec;
        private double m_textSize;
        private HorizontalTextAlignment m_textAlign;
        private textAlignmentFlag m_txtAlignFlag;
        private string m_text;

        /// <summary>
        /// Only this overload fills m_txtAlignFlag; the overload below stores a
        /// HorizontalTextAlignment instead and leaves textAlignFlag at its enum default value.
        /// </summary>
        public TextNoteCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag, string text)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
        }
        public TextNoteCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, HorizontalTextAlignment textAlign, string text)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_textAlign = textAlign;
            m_text = text;
        }
        public XYZ origin
        {
            get
            {
                return m_origin;
            }
        }
        public XYZ baseVec
        {
            get
            {
                return m_baseVec;
            }
        }
        public XYZ upVec
        {
            get
            {
                return m_upVec;
            }
        }
        public double textSize
        {
            get
            {
                return m_textSize;
            }
        }
        public textAlignmentFlag textAlignFlag
        {
            get
            {
                return m_txtAlignFlag;
            }
        }
        public string text
        {
            get
            {
                return m_text;
            }
        }
        /// <summary>
        /// This method returns the Revit.Geometry.Outline of the text note
        /// without rotation about the normal
        /// </summary>
        /// <returns></returns>
        public Autodesk.Revit.DB.Outline getBoundingBox()
        {
            Outline bb = null;
            int length;
            XYZ v1, v2, v3, v4;
            // The outline starts as a zero-size box at origin and grows with each added corner;
            // since origin is the centre of the rectangle, it always lies inside the final box.
            bb = new Outline(origin, origin);

            // Width is estimated as one textSize per character and height as one textSize, both
            // centred on origin. Example: origin (0,0,0), baseVec (1,0,0), upVec (0,1,0), textSize
            // 2 and the 5-character text "Hello" give a half-height of 1 and a half-width of 5, so
            // the outline runs from (-5,-1,0) to (5,1,0). A null text throws at this line.
            length = text.Length;
            v1 = origin.Subtract(upVec.Multiply(0.5 * textSize)).
                  Subtract(baseVec.Multiply(0.5 * textSize * length));
            v4 = origin.Add(upVec.Multiply(0.5 * textSize)).
                  Add(baseVec.Multiply(0.5 * textSize * length));
            // All four corners are added, not just v1 and v4, because the Outline is axis-aligned:
            // when baseVec or upVec is not along an axis, two opposite corners alone do not bound
            // the rotated rectangle.
            bb.AddPoint(v1);
            bb.AddPoint(v4);
            v2 = origin.Subtract(upVec.Multiply(0.5 * textSize)).
                  Add(baseVec.Multiply(0.5 * textSize * length));
            v3 = origin.Add(upVec.Multiply(0.5 * textSize)).
                  Subtract(baseVec.Multiply(0.5 * textSize * length));
            bb.AddPoint(v2);
            bb.AddPoint(v3);
            return bb;
        }
    }
    /// <summary>
    /// Carries one piece of text with a tag and DataType. The three constructors fill different
    /// subsets of the optional settings, and any setting a constructor does not take keeps its
    /// default; for example, tagParamGroup and tagParamIsInstance are set only by the third
    /// overload, and tagParamIsInstance is otherwise false.
    /// </summary>
    internal class CTextAttribute
    {
        private XYZ m_origin;
        private XYZ m_baseVec;
        private XYZ m_upVec;
        private double m_textSize;
        private TextAlignFlags m_hAlign;
        private TextAlignFlags m_vAlign;
        private textAlignmentFlag m_txtAlignFlag;
        private string m_text;
        private string m_tag;
        private DataType m_dType;
        private BuiltInParameterGroup m_tagParamGroup;
        private bool m_tagParamIsInstance;

        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec,
                    double textSize, textAlignmentFlag textAlignFlag,
                    string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec,
                    double textSize, TextAlignFlags hAlign, TextAlignFlags vAlign,
                    string text, string tag, DataType dType, textAlignmentFlag textAlignFlag)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_hAlign = hAlign;
            m_vAlign = vAlign;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec,
                    double textSize, TextAlignFlags hAlign, TextAlignFlags vAlign,
                    string text, string tag, DataType dType, textAlignmentFlag textAlignFlag,
                    BuiltInParameterGroup tagParamGroup, bool tagParamIsInstance)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_hAlign = hAlign;
            m_vAlign = vAlign;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;

            m_tagParamGroup = tagParamGroup;
            m_tagParamIsInstance = tagParamIsInstance;
        }
        public XYZ origin
        {
            get
            {
                return m_origin;
            }
        }
        public XYZ baseVec
        {
            get
            {
                return m_baseVec;
            }
        }
        public XYZ upVec
        {
            get
            {
                return m_upVec;
            }
        }
        public double textSize
        {
            get
            {
                return m_textSize;
            }
        }
        public textAlignmentFlag textAlignFlag
        {
            get
            {
                return m_txtAlignFlag;
            }
        }
        public string text
        {
            get
            {
                return m_text;
            }
        }
        public string tag
        {
            get
            {
                return m_tag;
            }
        }
        public DataType dataType
        {
            get
            {
                return m_dType;
            }
        }
        /// <summary>
        /// Maps a tag to the DataType for its value by exact, case-sensitive comparison. Of the 29
        /// listed tags, DL, DW and DH give PROC_THREE_DECIMAL_DOUBLE and the other 26 give
        /// PROC_STRING_SIDE; any other tag, including "sc" in lower case, falls through to
        /// GEO_LABEL. A null tag throws at the first Equals call. newStatic2D uses this result to
        /// decide which symbol parameters become family parameters.
        /// </summary>
        public static DataType getAttributeType(string tag)
        {
            DataType value = DataType.GEO_LABEL; //geo

            if (tag.Equals("SC")) //text
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("PC"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("PP"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("PD"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("P1"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("P2"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("P3"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("P4"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("P5"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("IC"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("IP"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("EX"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("R1"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("X2"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("X3"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("X4"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("R2"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("R3"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("GN"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("DL")) //otherwhise the decimal point is not displayed
                value = DataType.PROC_THREE_DECIMAL_DOUBLE;

            else if (tag.Equals("DW"))
                value = DataType.PROC_THREE_DECIMAL_DOUBLE;

            else if (tag.Equals("DH"))
                value = DataType.PROC_THREE_DECIMAL_DOUBLE;

            else if (tag.Equals("DI"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("O1"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("O2"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("O3"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("O4"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("NC"))
                value = DataType.PROC_STRING_SIDE;

            else if (tag.Equals("LS"))
                value = DataType.PROC_STRING_SIDE;

            // The chain stops at the first match, and since every listed tag is distinct, the
            // order of the branches does not change the result.
            return value;
        }
        public BuiltInParameterGroup tagParamGroup
        {
            get
            {
                return m_tagParamGroup;
            }
        }
        public bool tagParamIsInstance
        {
            get
            {
                return m_tagParamIsInstance;
            }
        }
        /// <summary>
        /// This method returns the Revit.Geometry.Outline of the CTextAttribute
        /// without rotation about the normal
        /// </summary>
        /// <returns></returns>
        public Autodesk.Revit.DB.Outline getBoundingBox()
        {
            Outline bb = null;
            int length;
            XYZ v1, v2, v3, v4;
            // Builds the same rectangle as TextNoteCreationData.getBoundingBox, but the bottom and
            // top edges both move down along upVec by getYMoveFactor(textSize, textAlignFlag), so
            // the height stays textSize while the centre shifts. Example: textSize 2 and a factor
            // of 0.5 put the bottom at origin - 1.5*upVec and the top at origin + 0.5*upVec; a
            // factor of 0 gives the centred box.
            bb = new Outline(origin, origin);
        
            length = text.Length;
            // The factor is recomputed for each corner with the same arguments, so all four
            // corners receive one common shift.
            v1 = origin.Subtract(upVec.Multiply(Geometry.CTextAttribute2D.getYMoveFactor(textSize, textAlignFlag) + 0.5 * textSize)).
                  Subtract(baseVec.Multiply(0.5 * textSize * length));
            v4 = origin.Add(upVec.Multiply(0.5 * textSize - Welvidor.SymbolUtils.Geometry.CTextAttribute2D.getYMoveFactor(textSize, textAlignFlag))).
                  Add(baseVec.Multiply(0.5 * textSize * length));
            bb.AddPoint(v1);
            bb.AddPoint(v4);
            v2 = origin.Subtract(upVec.Multiply(Welvidor.SymbolUtils.Geometry.CTextAttribute2D.getYMoveFactor(textSize, textAlignFlag) + 0.5 * textSize)).
                  Add(baseVec.Multiply(0.5 * textSize * length));
            v3 = origin.Add(upVec.Multiply(0.5 * textSize - Welvidor.SymbolUtils.Geometry.CTextAttribute2D.getYMoveFactor(textSize, textAlignFlag))).
                  Subtract(baseVec.Multiply(0.5 * textSize * length));
            bb.AddPoint(v2);
            bb.AddPoint(v3);
            return bb;
        }
    }
    /// <summary>
    /// Holds the same data as TextNoteCreationData plus a tag and DataType. The HorizontalAlign
    /// overload fills m_horizontalAlign and leaves textAlignFlag at its enum default, while the
    /// other overload leaves m_horizontalAlign at its default.
    /// </summary>
    internal class ModelTextCreationData
    {
        private XYZ m_origin;
        private XYZ m_baseVec;
        private XYZ m_upVec;
        private double m_textSize;
        private HorizontalAlign m_horizontalAlign;
        private textAlignmentFlag m_txtAlignFlag;
        private string m_text;
        private string m_tag;
        private DataType m_dType;

        public ModelTextCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag,
            string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        public ModelTextCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, HorizontalAlign textAlign,
            string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_horizontalAlign = textAlign;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        public XYZ origin
        {
            get
            {
                return m_origin;
            }
        }
        public XYZ baseVec
        {
            get
            {
                return m_baseVec;
            }
        }
        public XYZ upVec
        {
            get
            {
                return m_upVec;
            }
        }
        public double textSize
        {
            get
            {
                return m_textSize;
            }
        }
        public textAlignmentFlag textAlignFlag
        {
            get
            {
                return m_txtAlignFlag;
            }
        }
        public string text
        {
            get
            {
                return m_text;
            }
        }
        public string tag
        {
            get
            {
                return m_tag;
            }
        }
        public DataType dataType
        {
            get
            {
                return m_dType;
            }
        }
        /// <summary>
        /// This method returns the Revit.Geometry.Outline of the model text
        /// without rotation about the normal
        /// </summary>
        /// <returns></returns>
        public Autodesk.Revit.DB.Outline getBoundingBox()
        {
            Outline bb = null;
            int length;
            XYZ v1, v2, v3, v4;
            // Uses the same geometry as TextNoteCreationData.getBoundingBox: a rectangle textSize
            // high and one textSize per character wide, centred on origin, with all four corners
            // added so rotated vectors are still bounded.
            bb = new Outline(origin, origin);

            length = text.Length;
            v1 = origin.Subtract(upVec.Multiply(0.5 * textSize)).
                  Subtract(baseVec.Multiply(0.5 * textSize * length));
            v4 = origin.Add(upVec.Multiply(0.5 * textSize)).
                  Add(baseVec.Multiply(0.5 * textSize * length));
            bb.AddPoint(v1);
            bb.AddPoint(v4);
            v2 = origin.Subtract(upVec.Multiply(0.5 * textSize)).
                  Add(baseVec.Multiply(0.5 * textSize * length));
            v3 = origin.Add(upVec.Multiply(0.5 * textSize)).
                  Subtract(baseVec.Multiply(0.5 * textSize * length));
            bb.AddPoint(v2);
            bb.AddPoint(v3);
            return bb;
        }
    }
    /// <summary>
    /// This class creates family documents from the .rfa templates in templatePath. Every method
    /// opens a new document, and the caller owns and closes each one returned.
    /// </summary>
    internal class CCreate2D
    {
        /// <summary>
        /// Shared by all methods: m_revitApp opens every template, and each template's file name is
        /// appended to m_templatePath after a backslash.
        /// </summary>
        private Autodesk.Revit.ApplicationServices.Application m_revitApp;
        private string m_templatePath;

        public CCreate2D(Autodesk.Revit.ApplicationServices.Application rvtApp, string templatePath)
        {
            m_revitApp = rvtApp;
            m_templatePath = templatePath;
        }
        /// <summary>
        /// This method opens the Generic Model template as a Family Document.
        /// </summary>
        /// <returns>Document</returns>
        public Autodesk.Revit.DB.Document newGeneric2D()
        {
            Document doc = null;
            // Both branches return whatever OpenDocumentFile gave, so no setup is applied to this
            // template; the result is a document that newStatic2D can take as its genericDoc.
            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\Metric Generic Model.rfa");
            if (doc != null)
            {
                return doc;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// This method creates a new Family Document containing a static 2D item
        /// as the Generic Model.
        /// </summary>
        /// <returns>Document</returns>
        public Autodesk.Revit.DB.Document newStatic2D(Autodesk.Revit.DB.Document genericDoc, string syName)
        {
            // Loads genericDoc as a family into the Static2DTemp template, gives the family and
            // its symbol the name syName + "_0", and turns each string-type tag parameter of the
            // symbol into a family text parameter plus a yes/no visibility parameter. It then
            // places one instance on the template's hosted element. All work after the load runs
            // in one transaction, which is committed only when the instance is placed, and the
            // method returns the template document or null.
            CTransaction tr;
            Document doc = null;
            tr = null;
            Family genericFamily = null;

            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\Static2DTemp.rfa");
            // The transaction is created before the outer try so that the finally block can
            // dispose it on every path that leaves the try.
            tr = new CTransaction(doc, "Temp Document");

            try
            {
                try
                {
                    AutomaticFamilyLoadOptions famOpt = null;
                    famOpt = new AutomaticFamilyLoadOptions();
                    // The family is loaded into doc before tr.start(). The load options object is
                    // disposed only if it implements IDisposable.
                    genericFamily = genericDoc.LoadFamily(doc, famOpt);
                    tr.start();
                    // This fixed name is temporary; it is overwritten with syName + "_0" once the
                    // symbol has been found below.
                    genericFamily.Name = "StaticGenaricUSRSymbol";
                    if (famOpt is IDisposable)
                    {
                        (famOpt as IDisposable).Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // When loading or renaming fails, both documents are closed without saving and
                    // the exception text goes to the journal, so the caller receives null and owns
                    // no document.
                    genericDoc.Close(false);
                    doc.Application.WriteJournalComment("CFamilyCreator/Load generic to family doc" + "\n" + ex.ToString(), false);
                    // Disposing rolls back a started transaction, so the document can be closed.
                    tr.Dispose();
                    doc.Close(false);
                    return null;
                }

                // Together with the catch block, this closes genericDoc whether the load step
                // failed or not, so the caller must not use genericDoc after this method runs.
                genericDoc.Close(false);
                if (genericFamily == null)
                {
                    tr.rollBack();
                    return null;
                }

                #region set flags
                Parameter hostParamFlag, hostingBehaviorFlag;
                // Both flags are written on the loaded family inside the open transaction, before
                // the family and its symbol get their final names.
                hostingBehaviorFlag = genericFamily.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
                hostingBehaviorFlag.Set(1);
                hostParamFlag = genericFamily.get_Parameter(BuiltInParameter.SYMBOL_HOST_PARAM);
                hostParamFlag.Set(0);
                #endregion
                FamilySymbol genericSymbol = null;

                #region set symbol name
                // If the family has several types, the last non-null one enumerated is kept; an
                // empty family leaves genericSymbol null.
                foreach (FamilySymbol tmpSym in genericFamily.Symbols())
                {
                    if (tmpSym != null)
                    {
                        genericSymbol = tmpSym;
                    }
                }
                // Family and symbol receive the same name; for syName "Pump" both become "Pump_0".
                genericFamily.Name = syName + "_0";
                genericSymbol.Name = syName + "_0";
                #endregion
                #region add tags
                // Example: a symbol parameter named SC maps to PROC_STRING_SIDE, so doc gets a
                // text parameter SC in PG_TEXT, seeded with the symbol's current string value and
                // associated with it, plus a yes/no parameter "SC Visibility" in PG_GENERAL. A
                // parameter named DL, or any unlisted name, is skipped by the continue branches
                // and gets neither parameter.
                foreach (Parameter inputPara in genericSymbol.Parameters)
                {
                    FamilyParameter genericTagFamPar = null;
                    Autodesk.Revit.DB.ParameterType parType = Autodesk.Revit.DB.ParameterType.Invalid;
                    BuiltInParameterGroup parGroup = default(BuiltInParameterGroup);
                    DataType parameterType = DataType.GEO_LABEL;
                    parameterType = CTextAttribute.getAttributeType(inputPara.Definition.Name);
                    if (parameterType == DataType.PROC_STRING_SIDE)
                    {
                        parType = Autodesk.Revit.DB.ParameterType.Text;
                        parGroup = BuiltInParameterGroup.PG_TEXT;
                    }
                    else if (parameterType == DataType.PROC_THREE_DECIMAL_DOUBLE)
                    {
                        continue;
                    }
                    else if (parameterType == DataType.GEO_LABEL)
                    {
                        continue;
                    }
                    else
                    {
                        continue;
                    }
                    // The last argument, false, makes this a type parameter rather than an
                    // instance parameter.
                    genericTagFamPar = doc.FamilyManager.AddParameter(inputPara.Definition.Name, parGroup, parType, false);
                    if (genericTagFamPar != null && inputPara != null)
                    {
                        // The value is copied before the association, so the family parameter
                        // starts with the symbol's current text.
                        doc.FamilyManager.Set(genericTagFamPar, inputPara.AsString());
                        doc.FamilyManager.AssociateElementParameterToFamilyParameter(inputPara, genericTagFamPar);
                    }
                    // The visibility parameter is added for every string tag, even when the symbol
                    // has no matching "<name> Visibility" parameter; in that case it stays
                    // unassociated.
                    FamilyParameter visPar = doc.FamilyManager.AddParameter(inputPara.Definition.Name + " Visibility",
                                                                       BuiltInParameterGroup.PG_GENERAL,
                                                                       ParameterType.YesNo,
                                                                       false);
                    Parameter visParTemplate = genericSymbol.LookupParameter(inputPara.Definition.Name + " Visibility");
                    if (visParTemplate != null && visPar != null)
                    {
                        doc.FamilyManager.AssociateElementParameterToFamilyParameter(visParTemplate, visPar);
                    }
                }
                #endregion
                #region create instance
                //Nur der Punkt (0,0,0) wird zum verorten benutzt.
                XYZ startPoint = XYZ.Zero;
                

                Autodesk.Revit.DB.Element hostedElement = null;
                CSupport csup = new CSupport();
                // The instance is hosted on whatever element CSupport.getHostedElement finds in
                // doc, the same lookup that setSketchPlane uses; when no host is found, no
                // instance is placed and the method fails below.
                hostedElement = csup.getHostedElement(doc);
                FamilyInstance symbolInstance = null;
                if (hostedElement != null && genericSymbol != null)
                {
                    symbolInstance = doc.NewFamilyInstance(startPoint, 
                                                           genericSymbol,
                                                           hostedElement,
                                                           StructuralType.NonStructural);
                }
                // Any failure to place the instance rolls back the whole transaction, including
                // the renames and the parameters added above, and closes the document.
                if (symbolInstance == null)
                {
                    tr.rollBack();
                    doc.Close(false);
                    return null;
                }
                    // The finally block still disposes tr after this commit, before the document
                    // reaches the caller.
                    tr.commit();
                    return doc;
                #endregion
            }
            finally
            {
                tr.Dispose();
            }
        }
        /// <summary>
        /// This method creates a new Family Document containing a static 2D item
        /// as the Generic Annotation.
        /// </summary>
        /// <returns>Document</returns>
        public Autodesk.Revit.DB.Document newAnnotation2D()
        {
            // After opening, every ViewSheet in the template gets its fixed sketch plane set, each
            // in its own transaction. The bool returned by setSketchPlane is ignored, so the
            // document is returned even if no view could be set.
            Document doc = null;
            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\AnnotTemplate.rfa");

            if (doc != null)
            {
                IList<Autodesk.Revit.DB.Element> elements = Welvidor.RevitCommonUtils.CElementIter.findElements(doc, typeof(ViewSheet));
                Autodesk.Revit.DB.View viewSheet = null;
                foreach (Autodesk.Revit.DB.Element element in elements)
                {
                    viewSheet = (Autodesk.Revit.DB.View)element;
                    setSketchPlane(viewSheet);
                }
                return doc;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// This method opens the air arrow template as a Family Document.
        /// </summary>
        /// <returns>Document</returns>
        public Autodesk.Revit.DB.Document newAirArrow()
        {
            // Follows the same steps as newAnnotation2D, but only ViewPlan views are processed.
            Document doc = null;
            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\Magi_Air_Arrow.rfa");

            if (doc != null)
            {
                IList<Autodesk.Revit.DB.Element> elements = Welvidor.RevitCommonUtils.CElementIter.findElements(doc, typeof(ViewPlan));
                Autodesk.Revit.DB.View viewPlan = null;
                foreach (Autodesk.Revit.DB.Element element in elements)
                {
                    viewPlan = (Autodesk.Revit.DB.View)element;
                    setSketchPlane(viewPlan);
                }
                return doc;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// creates a new Family Document containing a static symbol for labels
        /// </summary>
        /// <returns>null if failed, Family Document if successed</returns>
        public Autodesk.Revit.DB.Document newSymbolWithLabels2D()
        {
            // Follows the same steps as newAnnotation2D on a different template: every ViewSheet
            // gets a fixed sketch plane, and a failure there does not make the result null.
            Document doc = null;
            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\SymbolWithLabels.rfa");
            if (doc != null)
            {
                IList<Autodesk.Revit.DB.Element> elements = Welvidor.RevitCommonUtils.CElementIter.findElements(doc, typeof(ViewSheet));
                Autodesk.Revit.DB.View viewSheet = null;
                foreach (Autodesk.Revit.DB.Element element in elements)
                {
                    viewSheet = (Autodesk.Revit.DB.View)element;
                    setSketchPlane(viewSheet);
                }
                return doc;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// This method creates a new Family Document containing a static 2D item
        /// as the CircuitSymbol.
        /// </summary>
        /// <returns>Document</returns>
        public Autodesk.Revit.DB.Document newCircuitSymbol2D()
        {
            // Identical to newAnnotation2D except for the template file that is opened.
            Document doc = null;
            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\SchematicCircuitSymbol.rfa");

            if (doc != null)
            {
                IList<Autodesk.Revit.DB.Element> elements = Welvidor.RevitCommonUtils.CElementIter.findElements(doc, typeof(ViewSheet));
                Autodesk.Revit.DB.View viewSheet = null;
                foreach (Autodesk.Revit.DB.Element element in elements)
                {
                    viewSheet = (Autodesk.Revit.DB.View)element;
                    setSketchPlane(viewSheet);
                }
                return doc;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// This method opens the detail item template as a Family Document.
        /// </summary>
        /// <returns>Document</returns>
        public Autodesk.Revit.DB.Document newDetailSymbol()
        { 
            // Unlike the sheet and plan templates, no view is changed here; the document is
            // returned as opened.
            Document doc = null;
            doc = m_revitApp.OpenDocumentFile(m_templatePath + @"\Detail_Item_Template.rfa");
            if (doc != null)
            {
                return doc;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Sets the fixed sketch plane of the view to the hosted element of its document.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private bool setSketchPlane(Autodesk.Revit.DB.View view)
        {
            // Returns true only when VIEW_FIXED_SKETCH_PLANE exists on the view and a hosted
            // element was found and written to it; every other path traces an error and returns
            // false with the view unchanged. The parameter is read before any transaction, so a
            // view without it never opens one.
            CTransaction tr;
            Document doc = null;            
            doc = view.Document;                
            if (doc == null)
            {
                Welvidor.RevitCommonUtils.StaticUtils.traceError(doc.Application,  "Document is null");
                return false;
            }
            else
            {
                if (view != null)
                {
                    Parameter parView = view.get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE);
                    if (parView != null)
                    {
                        Autodesk.Revit.DB.Element workPlaneDummy = null;
                        // A new transaction per call means each view handled by the callers' loops
                        // is committed or rolled back on its own.
                        tr = new CTransaction(doc, "set Sketch Plane to view");
                        try
                        {
                            tr.start();
                            CSupport csup = new CSupport();
                            workPlaneDummy = csup.getHostedElement(doc);
                            if (workPlaneDummy == null)
                            {
                                // Rolling back before returning leaves the view unchanged, and the
                                // finally block still disposes tr.
                                tr.rollBack();
                                Welvidor.RevitCommonUtils.StaticUtils.traceError(workPlaneDummy, "SketchPlane is null");
                                return false;
                            }
                            // The parameter stores the host element's id, so every view processed
                            // in a document points to the element that getHostedElement returns
                            // for that document.
                            parView.Set(workPlaneDummy.Id);
                            tr.commit();
                            return true;
                        }
                        finally
                        {
                            tr.Dispose();
                        }
                    }
                    else
                    {
                        Welvidor.RevitCommonUtils.StaticUtils.traceError(doc.Application, "VIEW_FIXED_SKETCH_PLANE does not exist in Active View");
                        return false;
                    }
                }
                else
                {
                    Welvidor.RevitCommonUtils.StaticUtils.traceError(doc.Application, "Active View is null");
                    return false;
                }
            }
        }
    }
}

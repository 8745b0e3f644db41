// Stands in for Revit's API: a family document, its family manager, its factory, the element
// collector, transactions and family loading.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private List<Element> m_elements = new List<Element>();
        private int m_lastId;

        internal Document(Application application, string title)
        {
            Application = application;
            Title = title;
            FamilyManager = new FamilyManager();
            FamilyCreate = new FamilyItemFactory(this);
        }
        public string Title { get; }
        public Application Application { get; }
        public FamilyManager FamilyManager { get; }
        public FamilyItemFactory FamilyCreate { get; }
        internal IList<Element> Elements
        {
            get { return m_elements; }
        }
        public Element GetElement(ElementId id)
        {
            return m_elements.Find(e => e.Id.IntegerValue == id.IntegerValue);
        }
        /// <summary>
        /// Nothing is saved here: closing only releases the document from its application's open
        /// documents.
        /// </summary>
        public void Close(bool saveModified)
        {
            Application.Documents.Items.Remove(this);
        }
        /// <summary>
        /// Loads this document as a family into the target: a family named after this document's
        /// title with one type of that name, whose parameters are this document's family parameters
        /// with their current values. A family of that name already there is replaced only where
        /// the options answer yes; otherwise nothing is loaded and null returned.
        /// </summary>
        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            Family found = targetDocument.m_elements.Find(e => e is Family && e.Name == Title) as Family;
            if (found != null)
            {
                bool overwriteParameterValues;
                if (!familyLoadOptions.OnFamilyFound(false, out overwriteParameterValues))
                {
                    return null;
                }
                targetDocument.m_elements.RemoveAll(e => e == found || found.Symbols.Contains(e));
            }
            Family family = new Family { Name = Title };
            family.Parameters.Add(new Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR.ToString(), null));
            family.Parameters.Add(new Parameter(BuiltInParameter.SYMBOL_HOST_PARAM.ToString(), null));
            FamilySymbol symbol = new FamilySymbol { Name = Title };
            foreach (FamilyParameter familyParameter in FamilyManager.Parameters)
            {
                symbol.Parameters.Add(new Parameter(familyParameter.Definition.Name, FamilyManager.CurrentType.AsString(familyParameter)));
            }
            family.Symbols.Add(symbol);
            targetDocument.addElement(family);
            targetDocument.addElement(symbol);
            return family;
        }
        internal void addElement(Element element)
        {
            element.Document = this;
            element.Id = new ElementId(++m_lastId);
            m_elements.Add(element);
        }
    }
    /// <summary>
    /// The family parameters of a family document and the values of its one current type.
    /// </summary>
    public class FamilyManager
    {
        public IList<FamilyParameter> Parameters { get; } = new List<FamilyParameter>();
        public FamilyType CurrentType { get; } = new FamilyType();
        /// <summary>
        /// Adds a family parameter; throws where one of that name is there already.
        /// </summary>
        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            if (Parameters.Any(p => p.Definition.Name == parameterName))
            {
                throw new ArgumentException("A family parameter named " + parameterName + " exists already.");
            }
            FamilyParameter familyParameter = new FamilyParameter(parameterName);
            Parameters.Add(familyParameter);
            return familyParameter;
        }
        public void Set(FamilyParameter familyParameter, string value)
        {
            CurrentType.Values[familyParameter] = value;
        }
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            familyParameter.AssociatedParameters.Add(elementParameter);
        }
    }
    public class FamilyType
    {
        internal Dictionary<FamilyParameter, string> Values { get; } = new Dictionary<FamilyParameter, string>();
        public string AsString(FamilyParameter familyParameter)
        {
            string value = null;
            Values.TryGetValue(familyParameter, out value);
            return value;
        }
    }
    public class FamilyItemFactory
    {
        private Document m_document;

        internal FamilyItemFactory(Document document)
        {
            m_document = document;
        }
        /// <summary>
        /// Adds an instance of the symbol, placed on the host, to the document.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
        {
            FamilyInstance instance = new FamilyInstance { Name = symbol.Name, Symbol = symbol, Host = host };
            m_document.addElement(instance);
            return instance;
        }
    }
    public class FilteredElementCollector
    {
        private Document m_document;
        private Type m_type = typeof(Element);

        public FilteredElementCollector(Document document)
        {
            m_document = document;
        }
        public FilteredElementCollector OfClass(Type type)
        {
            m_type = type;
            return this;
        }
        public IList<Element> ToElements()
        {
            return m_document.Elements.Where(e => m_type.IsInstanceOfType(e)).ToList();
        }
    }
    /// <summary>
    /// Changes here are made at once and kept, with no undo: a transaction only names them.
    /// </summary>
    public class Transaction : IDisposable
    {
        public Transaction(Document document, string name)
        {
        }
        public void Start()
        {
        }
        public void Commit()
        {
        }
        public void RollBack()
        {
        }
        public void Dispose()
        {
        }
    }
    public interface IFamilyLoadOptions
    {
        bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues);
    }
}

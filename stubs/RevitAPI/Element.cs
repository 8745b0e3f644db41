// Stands in for Revit's API: the elements of a document and the parameters that they carry.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The id of an element, unique within its document.
    /// </summary>
    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }
        public int IntegerValue { get; }
    }
    /// <summary>
    /// An element of a document, with its parameters; a built-in parameter is named after its enum member.
    /// </summary>
    public class Element
    {
        public string Name { get; set; }
        public ElementId Id { get; internal set; }
        public Document Document { get; internal set; }
        public IList<Parameter> Parameters { get; } = new List<Parameter>();
        /// <summary>
        /// The built-in parameter, or null where the element does not carry it.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return LookupParameter(parameterId.ToString());
        }
        /// <summary>
        /// The first parameter of that name, or null.
        /// </summary>
        public Parameter LookupParameter(string name)
        {
            foreach (Parameter parameter in Parameters)
            {
                if (parameter.Definition.Name == name)
                {
                    return parameter;
                }
            }
            return null;
        }
    }
    public class Family : Element
    {
        internal List<FamilySymbol> Symbols { get; } = new List<FamilySymbol>();
        public ISet<ElementId> GetFamilySymbolIds()
        {
            ISet<ElementId> ids = new HashSet<ElementId>();
            foreach (FamilySymbol symbol in Symbols)
            {
                ids.Add(symbol.Id);
            }
            return ids;
        }
    }
    public class FamilySymbol : Element
    {
    }
    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; internal set; }
        public Element Host { get; internal set; }
    }
    public class SketchPlane : Element
    {
    }
    public class View : Element
    {
    }
    public class ViewSheet : View
    {
    }
    public class ViewPlan : View
    {
    }
    public class Definition
    {
        public string Name { get; internal set; }
    }
    /// <summary>
    /// A parameter of an element and its value: an int, a string, an ElementId, or null while unset.
    /// </summary>
    public class Parameter
    {
        private object m_value;

        internal Parameter(string name, object value)
        {
            Definition = new Definition { Name = name };
            m_value = value;
        }
        public Definition Definition { get; }
        public void Set(int value)
        {
            m_value = value;
        }
        public void Set(string value)
        {
            m_value = value;
        }
        public void Set(ElementId value)
        {
            m_value = value;
        }
        public string AsString()
        {
            return m_value as string;
        }
        public int AsInteger()
        {
            return m_value is int ? (int)m_value : 0;
        }
        public ElementId AsElementId()
        {
            return m_value as ElementId;
        }
    }
    /// <summary>
    /// A parameter of a family document, and the element parameters linked to it.
    /// </summary>
    public class FamilyParameter
    {
        internal FamilyParameter(string name)
        {
            Definition = new Definition { Name = name };
        }
        public Definition Definition { get; }
        public IList<Parameter> AssociatedParameters { get; } = new List<Parameter>();
    }
}

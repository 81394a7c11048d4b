using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.IO;
using System.Collections;

namespace Torrerix.Intraweb.Studio.PageDispatcher
{
    /// <summary>
    /// Implements the IReferenceService interface. Called by the Intraweb PageDispatcher.
    /// </summary>
    public class ReferenceService : IReferenceService
    {

        private string m_basePath;

        /// <summary>
        /// Table used to store the internal mapping of form names to types.
        /// </summary>
        private Hashtable m_TableIWForms;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="tableIWForms">A hashtable containing the form as key and a reference (as a string for sample) to it's type.</param>
        public ReferenceService(Hashtable tableIWForms)
        {
            m_TableIWForms = tableIWForms;
            m_basePath = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// This method must return a reference to the type indicated by the 
        /// string parameter.
        /// </summary>
        /// <param name="name">The name of the form to load.</param>
        /// <returns>A new instance of the specified form.</returns>
        public Object GetReference(string name)
        {
            name = name.ToLower();
            String filename = (string)m_TableIWForms[name];
            String absPath = m_basePath + filename;

            if (File.Exists(absPath))
            {
                Assembly assembly = Assembly.LoadFrom(absPath);
                name = Path.GetFileNameWithoutExtension(name);
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name.ToLower() == name)
                        return Activator.CreateInstance(type);
                }
            }
            return null;
        }

        public IComponent GetComponent(object reference)
        {
            return null;
        }

        public object[] GetReferences(Type baseType)
        {
            return null;
        }

        object[] IReferenceService.GetReferences()
        {
            return null;
        }

        public string GetName(object reference)
        {
            return null;
        }
    }
}

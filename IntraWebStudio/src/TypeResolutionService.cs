/*
 * Resolves type names and assembly names for the designer. GetType first searches every assembly
 * loaded in the current AppDomain, and if that fails it tries Type.GetType. As a last step, some
 * UITypeEditor names are split into a type name and an assembly name and loaded directly. The
 * shorter GetType overloads pass false for throwOnError and ignoreCase. Assemblies passed to
 * ReferenceAssembly are only stored in a list.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace IntraWebStudio
{
    public class TypeResolutionService : ITypeResolutionService
    {
        private DesignerHost host;
        private ArrayList asms = new ArrayList();

        public TypeResolutionService(DesignerHost host)
        {
            this.host = host;
        }


        public void ReferenceAssembly(System.Reflection.AssemblyName name)
        {
            asms.Add(name); 
        }

        public System.Reflection.Assembly GetAssembly(System.Reflection.AssemblyName name, bool throwOnError)
        {
            // Mono's ToolboxItem.CreateComponents asks for the tool's assembly before its type.
            return System.Reflection.Assembly.Load(name);
        }

        System.Reflection.Assembly ITypeResolutionService.GetAssembly(System.Reflection.AssemblyName name)
        {
            return GetAssembly(name, false);
        }

        public Type GetType(string name, bool throwOnError, bool ignoreCase)
        {
            if (name == null || name.Length == 0)
                return null;

            // Try looking in all already loaded assemblies.
            System.Reflection.Assembly foundAsm = null;
            Type foundType;

            foreach (System.Reflection.Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                // An assembly without the type must not end the search.
                foundType = asm.GetType(name, false);
                // The search does not stop at the first match, so when several assemblies define
                // the name, the last one enumerated is used. This search is case-sensitive, and
                // ignoreCase only applies in the second lookup below.
                if (foundType != null)
                    foundAsm = asm;
            }

            if (foundAsm != null)
                return foundAsm.GetType(name, throwOnError, ignoreCase);

            Type type = System.Type.GetType(name, throwOnError, ignoreCase);
            // With throwOnError set, Type.GetType throws instead of returning null, so the
            // fallback below runs only when throwOnError is false.
            if (type == null)
            {
                // Runs only when the text occurs after the first character of the name.
                if (name.IndexOf("System.Drawing.Design.UITypeEditor") > 0 )
                {
                    // For "A.B, Asm.Name, Version=1" this gives tn "A.B" and an "Asm.Name".
                    // Substring(1) drops the space that follows the comma.
                    string tn = name.Split(new char[] { ',' })[0];
                    string an = name.Split(new char[] { ',' })[1].Substring(1);

                    System.Reflection.Assembly assembly = null;
                    try
                    {
                        // A load failure is swallowed, so the type-name-only lookup below is still
                        // tried.
                        assembly = System.Reflection.Assembly.Load(an);
                    }
                    catch (Exception)
                    {
                    }
                    if (assembly != null)
                    {
                        return assembly.GetType(tn, throwOnError, ignoreCase);
                    }

                    return System.Type.GetType(tn, throwOnError, ignoreCase);
                }
                

            }            

           
            // Null here means no step found the type.
            return type;
        } 

        public Type GetType(string name, bool throwOnError)
        {
            return GetType(name, throwOnError, false);
        }

        public Type GetType(string name)
        {
            return GetType(name, false);
        }

        public string GetPathOfAssembly(System.Reflection.AssemblyName name)
        {
            throw new NotSupportedException();            
        }


    }



}

/*
 * Abstract base for the files and folders of a server project tree. Each node keeps its project
 * and parent folder, and builds its HTTP reference by walking parent links up to the root, where
 * the project supplies the base address. Folder references end in a slash.
 */
namespace Torrerix.IntraWeb.Studio
{
    using System;
    using System.Windows.Forms;

    public abstract class FileFolderServer
    {
        protected ServerProject FProject;
        protected ServerFolder FParent;

        public abstract string GetName();
        public abstract void Rename(string AValue);
        public abstract void MoveTo(ServerFolder ANewParent);

        public ServerProject Project
        {
            get
            {
                return this.FProject;
            }
        }

        public ServerFolder Parent
        {
            get
            {
                return this.FParent;
            }
        }

        /// <summary>
        /// Recurses up the parents, so a document b.htm in folder a under the root gives the root
        /// address + "a/" + "b.htm".
        /// </summary>
        public string GetHTTPRef()
        {
            if (this.FParent != null) {
                if (this is ServerFolder) {
                    return this.FParent.GetHTTPRef() + this.GetName() + "/";
                } else {
                    return this.FParent.GetHTTPRef() + this.GetName();
                }
            }
            else
            {
                return FProject.GetHTTPRoot();
            }
        }

        /// <summary>
        /// Walks ARelativeTo up through its parents until one of their references is a prefix of
        /// this node's reference, then returns the rest. For example, root/a/b.htm relative to
        /// root/c/ fails the first test, retries with the root, and returns "a/b.htm".
        /// </summary>
        public string GetHTTPRef(FileFolderServer ARelativeTo)
        {
            string lThisPos;
            string lBasePath;

            lThisPos = this.GetHTTPRef();
            lBasePath = ARelativeTo.GetHTTPRef();

            if (lThisPos.StartsWith(lBasePath))
            {
                return lThisPos.Substring(lBasePath.Length);
            } else
            {
                return String.Intern("") + this.GetHTTPRef(ARelativeTo.FParent);
            }
        }
        
        public override string ToString()
        {
            return this.GetName();
        }
    }
}

// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the provider's object
// type definitions and data view (hierarchy) definitions, read by default from an XML file.
using System.IO;

namespace Microsoft.VisualStudio.Data
{
    public class DataObjectSupport
    {
        private readonly string file;

        public DataObjectSupport()
        {
        }

        public DataObjectSupport(string fileName, string path)
        {
            file = Path.Combine(path, fileName);
        }

        public virtual Stream GetDataObjectTypes()
        {
            return File.OpenRead(file);
        }
    }

    public class DataViewSupport
    {
        private readonly string file;

        public DataViewSupport(string fileName, string path)
        {
            file = Path.Combine(path, fileName);
        }

        public virtual Stream GetDataViews()
        {
            return File.OpenRead(file);
        }
    }
}

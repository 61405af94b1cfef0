/*
 * Names a TaskRequestorBase subtype that adds no members of its own.
 */
using IBM.Data.Tools.Task.Common;

namespace IBM.Data.Tools.Task.Common
{
    public class TaskOutputManager : TaskRequestorBase { }
}

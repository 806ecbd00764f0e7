// The command of a run for the main application: one "name=value" line per run parameter, in declaration order.
using System.Linq;
using System.Reflection;
using IDComponent.Utility;

namespace IDComponent
{
    public class CommandBuilder
    {
        private readonly GlobalType.StructParams parameters;

        public CommandBuilder(GlobalType.StructParams parameters)
        {
            this.parameters = parameters;
        }

        public override string ToString()
        {
            object boxed = parameters;
            return string.Join("\r\n", typeof(GlobalType.StructParams).GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + (f.GetValue(boxed) ?? string.Empty)).ToArray());
        }
    }
}

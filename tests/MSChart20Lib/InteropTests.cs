using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using MSChart20Lib;
using Xunit;

namespace Tests.MSChart20Lib
{
    // COM reaches a member by its DispId; the control itself cannot be created without COM, so
    // the interop's contract is checked on its declarations.
    public class InteropTests
    {
        static readonly Type[] Types = typeof(MSChartClass).Assembly.GetTypes();

        [Fact]
        public void EveryClassMemberKeepsTheDispIdOfItsInterfaceCounterpart()
        {
            foreach (Type cls in Types.Where(t => t.IsClass && t.IsImport))
                foreach (Type itf in cls.GetInterfaces().Where(i => i.Assembly == cls.Assembly))
                {
                    InterfaceMapping map = cls.GetInterfaceMap(itf);
                    for (int i = 0; i < map.InterfaceMethods.Length; i++)
                        Assert.True(DispId(map.InterfaceMethods[i]) == DispId(map.TargetMethods[i]),
                            cls.Name + "." + map.TargetMethods[i].Name + " vs " + itf.Name);
                }
        }

        static int? DispId(MethodInfo m)
        {
            return m.GetCustomAttribute<DispIdAttribute>()?.Value;
        }
    }
}

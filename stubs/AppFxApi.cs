// Stand-in for the host program's AppFxApi library, which can't be had: only what AppExtender
// and the example host use.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFxApi.Defs;

namespace AlnoZa.AppFxApi
{
    public interface IAppExtender
    {
        void Init(ILogWriter log, Form mainForm, ILocalizedFormList locMgr, IPropsCache propsCacheAndProvider, IPropMan propman, string regKey);
        object DoAction(string action, Form form, object obj1, object obj2);
        object DoAction(ACT action, Form form, object obj1, object obj2);
        object Get(string name);
        object Get(PN name);
    }

    public interface ILogWriter
    {
        bool IsInfoEnabled { get; }
        bool IsTraceEnabled { get; }
        void Info(string message);
        void Trace(string message);
        void Error(string message);
    }

    public interface ILocalizedFormList { }

    public interface IPropMan { }

    public interface IPropsCache { }

    /// <summary>
    /// Keeps the host's settings in memory, by name.
    /// </summary>
    public class PropsProvider : IPropsCache
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public T Get<T>(string name, T defaultValue)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : defaultValue;
        }

        public void Set(string name, object value)
        {
            values[name] = value;
        }
    }
}

namespace AlnoZa.AppFxApi.Defs
{
    public enum ACT { INIT_APP_COMPONENTS, ITEM_PREPARED, REFRESH_CMD, PRESETS_ENABLED }

    public enum PN { LAST_CATEGORY_INDEX, LAST_DEFAULT_PRESET }
}

namespace AlnoZa.Utils
{
    public static class Helper<T>
    {
        public static T StringToEnum(string name)
        {
            return (T)Enum.Parse(typeof(T), name);
        }
    }
}

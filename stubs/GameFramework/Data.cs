// Stand-in for UnityGameFramework / GameFramework data modules (not served; plain stand-in): data tables, config, data nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework;
using GameFramework.DataNode;
using GameFramework.DataTable;
using GameFramework.Event;

namespace GameFramework.DataTable
{
    public interface IDataRow
    {
        int Id { get; }
        bool ParseDataRow(string dataRowString, object userData);
    }

    public interface IDataTable<T> : IEnumerable<T> where T : IDataRow
    {
        int Count { get; }
        bool HasDataRow(int id);
        T GetDataRow(int id);
        T[] GetAllDataRows();
    }

    public abstract class DataTableBase
    {
        protected DataTableBase(string name) { Name = name ?? string.Empty; }
        public string Name { get; }
        public string FullName => string.IsNullOrEmpty(Name) ? Type.FullName : Type.FullName + "." + Name;
        public abstract Type Type { get; }
        public abstract bool AddDataRow(string dataRowString, object userData);

        /// <summary>Parses a whole tab-separated text: '#' lines are comments, empty lines are skipped.</summary>
        public bool ParseData(string dataTableString, object userData = null)
        {
            foreach (var raw in dataTableString.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line[0] == '#') continue;
                if (!AddDataRow(line, userData))
                {
                    UnityGameFramework.Runtime.Log.Warning("Can not parse data row string '{0}'.", line);
                    return false;
                }
            }
            return true;
        }

        /// <summary>Reads the text file of the table now (asset path like "Assets/GameMain/DataTables/Entity.txt");
        /// fires LoadDataTableSuccessEventArgs / LoadDataTableFailureEventArgs on the next frame.</summary>
        public bool ReadData(string dataTableAssetName, int priority, object userData) =>
            UnityGameFramework.Runtime.DataTableComponent.ReadTable(this, dataTableAssetName, userData);
    }

    internal sealed class DataTableImpl<T> : DataTableBase, IDataTable<T> where T : class, IDataRow, new()
    {
        readonly SortedDictionary<int, T> m_Rows = new SortedDictionary<int, T>();
        public DataTableImpl(string name) : base(name) { }
        public override Type Type => typeof(T);
        public int Count => m_Rows.Count;
        public bool HasDataRow(int id) => m_Rows.ContainsKey(id);
        public T GetDataRow(int id) => m_Rows.TryGetValue(id, out var r) ? r : null;
        public T[] GetAllDataRows() => m_Rows.Values.ToArray();
        public override bool AddDataRow(string dataRowString, object userData)
        {
            var row = new T();
            if (!row.ParseDataRow(dataRowString, userData)) return false;
            if (m_Rows.ContainsKey(row.Id))
                throw new GameFrameworkException(Utility.Text.Format("Already exist '{0}' in data table '{1}'.", row.Id, FullName));
            m_Rows.Add(row.Id, row);
            return true;
        }
        public IEnumerator<T> GetEnumerator() => m_Rows.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace GameFramework.DataNode
{
    public interface IDataNode
    {
        T GetData<T>() where T : Variable;
        void SetData<T>(T data) where T : Variable;
        IDataNode GetChild(string name);
        IDataNode GetOrAddChild(string name);
    }

    internal sealed class DataNodeImpl : IDataNode
    {
        readonly List<DataNodeImpl> m_Children = new List<DataNodeImpl>();
        Variable m_Data;
        public DataNodeImpl(string name, DataNodeImpl parent) { Name = name; m_Parent = parent; }
        readonly DataNodeImpl m_Parent;
        public string Name { get; }
        public string FullName => m_Parent == null || m_Parent.m_Parent == null ? Name : m_Parent.FullName + "." + Name;
        public T GetData<T>() where T : Variable => (T)m_Data;
        public void SetData<T>(T data) where T : Variable => m_Data = data;
        public IDataNode GetChild(string name) => m_Children.FirstOrDefault(c => c.Name == name);
        public IDataNode GetOrAddChild(string name)
        {
            var c = (DataNodeImpl)GetChild(name);
            if (c == null) m_Children.Add(c = new DataNodeImpl(name, this));
            return c;
        }
        public override string ToString() => FullName + (m_Data != null ? " = " + m_Data : "");
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>Base of the project's DR* rows.</summary>
    public abstract class DataRowBase : IDataRow
    {
        public abstract int Id { get; }
        public virtual bool ParseDataRow(string dataRowString, object userData) =>
            throw new GameFrameworkException(Utility.Text.Format("Data row '{0}' does not parse strings.", GetType().Name));
        public virtual bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData) =>
            throw new GameFrameworkException(Utility.Text.Format("Data row '{0}' does not parse bytes.", GetType().Name));
    }

    public sealed class DataTableComponent : GameFrameworkComponent
    {
        readonly Dictionary<(Type, string), DataTableBase> m_Tables = new Dictionary<(Type, string), DataTableBase>();

        public IDataTable<T> GetDataTable<T>() where T : IDataRow => (IDataTable<T>)GetDataTable(typeof(T), null);
        public DataTableBase GetDataTable(Type dataRowType, string name) =>
            m_Tables.TryGetValue((dataRowType, name ?? string.Empty), out var t) ? t : null;
        public DataTableBase CreateDataTable(Type dataRowType) => CreateDataTable(dataRowType, null);
        public DataTableBase CreateDataTable(Type dataRowType, string name)
        {
            if (dataRowType == null || !typeof(IDataRow).IsAssignableFrom(dataRowType))
                throw new GameFrameworkException(Utility.Text.Format("Data row type '{0}' is invalid.", dataRowType?.FullName));
            var key = (dataRowType, name ?? string.Empty);
            if (m_Tables.ContainsKey(key))
                throw new GameFrameworkException(Utility.Text.Format("Already exist data table '{0}'.", dataRowType.FullName + (string.IsNullOrEmpty(name) ? "" : "." + name)));
            var table = (DataTableBase)Activator.CreateInstance(typeof(DataTableImpl<>).MakeGenericType(dataRowType), name);
            m_Tables.Add(key, table);
            return table;
        }

        internal static bool ReadTable(DataTableBase table, string dataTableAssetName, object userData)
        {
            var events = GameEntry.GetComponent<EventComponent>();
            string error = null;
            try
            {
                var path = AssetFiles.FullPath(dataTableAssetName);
                if (!File.Exists(path)) error = Utility.Text.Format("Data table file '{0}' does not exist.", path);
                else if (!table.ParseData(File.ReadAllText(path), userData)) error = "Can not parse data table.";
            }
            catch (Exception e) { error = e.Message; }
            if (error != null)
            {
                Log.Error("Load data table '{0}' failure: {1}", dataTableAssetName, error);
                events?.Fire(table, LoadDataTableFailureEventArgs.Create(dataTableAssetName, error, userData));
                return false;
            }
            events?.Fire(table, LoadDataTableSuccessEventArgs.Create(dataTableAssetName, 0f, userData));
            return true;
        }
    }

    public sealed class LoadDataTableSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDataTableSuccessEventArgs).GetHashCode();
        public override int Id => EventId;
        public string DataTableAssetName { get; private set; }
        public object UserData { get; private set; }
        public static LoadDataTableSuccessEventArgs Create(string assetName, float duration, object userData)
        {
            var e = ReferencePool.Acquire<LoadDataTableSuccessEventArgs>();
            e.DataTableAssetName = assetName; e.UserData = userData;
            return e;
        }
        public override void Clear() { DataTableAssetName = null; UserData = null; }
    }

    public sealed class LoadDataTableFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDataTableFailureEventArgs).GetHashCode();
        public override int Id => EventId;
        public string DataTableAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static LoadDataTableFailureEventArgs Create(string assetName, string errorMessage, object userData)
        {
            var e = ReferencePool.Acquire<LoadDataTableFailureEventArgs>();
            e.DataTableAssetName = assetName; e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { DataTableAssetName = null; ErrorMessage = null; UserData = null; }
    }

    public sealed class ConfigComponent : GameFrameworkComponent
    {
        struct ConfigData { public int I; public string S; }
        readonly Dictionary<string, ConfigData> m_Configs = new Dictionary<string, ConfigData>(StringComparer.Ordinal);

        /// <summary>Reads a config text file now ("Assets/GameMain/Configs/DefaultConfig.txt"; a bare name means that folder and .txt);
        /// rows are tab-separated: empty, name, comment, value. Fires LoadConfigSuccessEventArgs / LoadConfigFailureEventArgs next frame.</summary>
        public bool ReadData(string configAssetName, object userData) => ReadData(configAssetName, 0, userData);
        public bool ReadData(string configAssetName, int priority, object userData)
        {
            if (!configAssetName.Contains('/') && !configAssetName.Contains('\\') && !Path.HasExtension(configAssetName))
                configAssetName = Utility.Text.Format("Assets/GameMain/Configs/{0}.txt", configAssetName);
            var events = GameEntry.GetComponent<EventComponent>();
            string error = null;
            try
            {
                var path = AssetFiles.FullPath(configAssetName);
                if (!File.Exists(path)) error = Utility.Text.Format("Config file '{0}' does not exist.", path);
                else if (!ParseData(File.ReadAllText(path), userData)) error = "Can not parse config.";
            }
            catch (Exception e) { error = e.Message; }
            if (error != null)
            {
                Log.Error("Load config '{0}' failure: {1}", configAssetName, error);
                events?.Fire(this, LoadConfigFailureEventArgs.Create(configAssetName, error, userData));
                return false;
            }
            events?.Fire(this, LoadConfigSuccessEventArgs.Create(configAssetName, 0f, userData));
            return true;
        }

        public bool ParseData(string configString, object userData = null)
        {
            foreach (var raw in configString.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line[0] == '#') continue;
                var cols = line.Split('\t');
                if (cols.Length < 4)
                {
                    Log.Warning("Can not parse config line string '{0}' which column count is invalid.", line);
                    return false;
                }
                if (!AddConfig(cols[1].Trim(), cols[3].Trim()))
                {
                    Log.Warning("Can not add config with config name '{0}' which may be invalid or duplicate.", cols[1]);
                    return false;
                }
            }
            return true;
        }

        public bool HasConfig(string configName) => m_Configs.ContainsKey(configName);

        public bool AddConfig(string configName, string value)
        {
            if (string.IsNullOrEmpty(configName) || HasConfig(configName)) return false;
            int.TryParse(value, out var i);
            m_Configs.Add(configName, new ConfigData { I = i, S = value });
            return true;
        }

        ConfigData Get(string configName) => m_Configs.TryGetValue(configName, out var d) ? d
            : throw new GameFrameworkException(Utility.Text.Format("Config name '{0}' is not exist.", configName));
        public int GetInt(string configName) => Get(configName).I;
        public string GetString(string configName) => Get(configName).S;
    }

    public sealed class LoadConfigSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadConfigSuccessEventArgs).GetHashCode();
        public override int Id => EventId;
        public string ConfigAssetName { get; private set; }
        public object UserData { get; private set; }
        public static LoadConfigSuccessEventArgs Create(string assetName, float duration, object userData)
        {
            var e = ReferencePool.Acquire<LoadConfigSuccessEventArgs>();
            e.ConfigAssetName = assetName; e.UserData = userData;
            return e;
        }
        public override void Clear() { ConfigAssetName = null; UserData = null; }
    }

    public sealed class LoadConfigFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadConfigFailureEventArgs).GetHashCode();
        public override int Id => EventId;
        public string ConfigAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static LoadConfigFailureEventArgs Create(string assetName, string errorMessage, object userData)
        {
            var e = ReferencePool.Acquire<LoadConfigFailureEventArgs>();
            e.ConfigAssetName = assetName; e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { ConfigAssetName = null; ErrorMessage = null; UserData = null; }
    }

    public sealed class DataNodeComponent : GameFrameworkComponent
    {
        static readonly char[] s_Separators = { '.', '/', '\\' };
        readonly DataNodeImpl m_Root = new DataNodeImpl("<Root>", null);

        public IDataNode GetNode(string path) => GetNode(path, null);
        public IDataNode GetNode(string path, IDataNode node)
        {
            IDataNode current = node ?? m_Root;
            foreach (var part in Split(path))
            {
                current = current.GetChild(part);
                if (current == null) return null;
            }
            return current;
        }
        public IDataNode GetOrAddNode(string path, IDataNode node)
        {
            IDataNode current = node ?? m_Root;
            foreach (var part in Split(path)) current = current.GetOrAddChild(part);
            return current;
        }
        public void SetData<T>(string path, T data, IDataNode node = null) where T : Variable => GetOrAddNode(path, node).SetData(data);

        static string[] Split(string path) => (path ?? string.Empty).Split(s_Separators, StringSplitOptions.RemoveEmptyEntries);
    }
}

// Stand-in for the ITK OS GIS server's client library (ItkO, Calc, Arc and their types), which no
// registry serves and which is not on these machines: it keeps layers in memory, has no stand
// layers of its own (so FireForecastService finds nothing to calculate) and calculates nothing.
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Server.ItkOs.Bridge.System
{
    public enum TypeItem
    {
        Point,
        Layer
    }

    public class Element
    {
        public long Id { get; set; }
        public string Caption { get; set; }
    }

    public class ElementField
    {
        public int FieldId { get; set; }
        public int Position { get; set; }
        public bool System { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
    }

    public class ItemField
    {
        public int FieldId { get; set; }
        public object Value { get; set; }
    }

    public class Coordinate
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Task
    {
        public long Id { get; set; }
        public string Caption { get; set; }
        public List<KeyValuePair<TypeItem, long>> Items { get; } = new List<KeyValuePair<TypeItem, long>>();
    }

    public static class PackageExchange
    {
        public static object ConversionTo(object value, global::System.Type type)
        {
            return global::System.Convert.ChangeType(value, type, global::System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class Arc
    {
        public static void Initialize()
        {
        }
    }

    public static class LogRow
    {
        public static string RowFormat { get; set; }
    }

    public static class LogItkOsListener
    {
        public static void Initialize(ItkO itkO)
        {
        }
    }

    /// <summary> GIS server session: layers, their items and tasks, in memory </summary>
    public class ItkO
    {
        private long lastId;
        private readonly Dictionary<long, List<ItemField[]>> layers = new Dictionary<long, List<ItemField[]>>();
        private readonly Dictionary<long, Task> tasks = new Dictionary<long, Task>();

        public static ItkO Current { get; private set; }

        public static void Initialize()
        {
            Current = new ItkO();
        }

        public ElementField[] SelectedFields { get; set; } = new ElementField[0];

        public Coordinate[] SelectedCoordinates { get; set; } = new Coordinate[0];

        public long CreateTemporaryVectorLayer(ElementField[] fields, TypeItem type, string caption)
        {
            layers[++lastId] = new List<ItemField[]>();
            return lastId;
        }

        public void CreateVectorItem(long layerId, ItemField[] fields)
        {
            layers[layerId].Add(fields);
        }

        public Element[] EnumerateRootElements(int parentId)
        {
            return new Element[0];
        }

        public Element[] EnumerateSubElements(long elementId)
        {
            return new Element[0];
        }

        public ElementField[] EnumerateFields(long layerId)
        {
            return new ElementField[0];
        }

        public long DuplicateSpatialLayer(long layerId, int parentId, long afterId)
        {
            layers[++lastId] = layers.ContainsKey(layerId) ? layers[layerId].ToList() : new List<ItemField[]>();
            return lastId;
        }

        public void DropLayer(long layerId, bool withData)
        {
            layers.Remove(layerId);
        }

        public Task CreateTask(string caption)
        {
            var task = new Task { Id = ++lastId, Caption = caption };
            tasks[task.Id] = task;
            return task;
        }

        public void CreateTaskItem(long taskId, TypeItem type, long itemId)
        {
            tasks[taskId].Items.Add(new KeyValuePair<TypeItem, long>(type, itemId));
        }
    }

    /// <summary> GIS server's calculations: none here </summary>
    public class Calc
    {
        public static Calc Current { get; } = new Calc();

        public bool FireForecastCover(Task task)
        {
            return false;
        }
    }
}

namespace Torsalin.Server.Yasen.Client.Proxy
{
    /// <summary> Stand-in for the GIS server's generated client proxy </summary>
    public static class V15
    {
        public static void InitializeComponent()
        {
        }
    }
}

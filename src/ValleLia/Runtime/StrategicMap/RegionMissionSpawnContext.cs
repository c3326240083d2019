using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>
    /// A region's spawn under way: the contexts its computers keep (asked for node types and configurations), and the
    /// changes they made, taken back when a computer fails so that the region falls back to its defaults.
    /// </summary>
    public class RegionMissionSpawnContext
    {
        private readonly List<IRegionMissionSpawnContext> _contexts = new List<IRegionMissionSpawnContext>();
        private readonly List<IUndoableAction> _undoActions = new List<IUndoableAction>();

        public RegionMissionSpawnContext(MissionSpawnContext context, MapRegion region)
        {
            Context = context;
            Region = region;
        }

        public MissionSpawnContext Context { get; }
        public MapRegion Region { get; }
        public bool Failed { get; private set; }

        public T GetOrCreateContext<T>() where T : IRegionMissionSpawnContext, new()
        {
            foreach (IRegionMissionSpawnContext existing in _contexts)
            {
                if (existing is T found) return found;
            }
            var context = new T();
            (context as ISpawnReset<RegionMissionSpawnContext>)?.Reset(this);
            _contexts.Add(context);
            return context;
        }

        public void PushUndoAction(IUndoableAction action) => _undoActions.Add(action);

        public void Fail(string message, Object source)
        {
            Failed = true;
            Debug.LogError(message, source);
        }

        public void FillNodes(List<StrategicMapNode> nodes) => Region.FillNodes(nodes);

        /// <summary>The node's type as a context gives it (None: no say), else the node's own.</summary>
        public EStrategicNodeType GetNodeType(StrategicMapNode node)
        {
            foreach (IRegionMissionSpawnContext context in _contexts)
            {
                if (context is INodeDataProvider<EStrategicNodeType> provider && provider.TryGetData(node, out var type) && type != EStrategicNodeType.None)
                    return type;
            }
            return node.Type;
        }

        public SRegionNodeConfig GetNodeConfig(StrategicMapNode node)
        {
            foreach (IRegionMissionSpawnContext context in _contexts)
            {
                if (context is INodeDataProvider<SRegionNodeConfig> provider && provider.TryGetData(node, out var config))
                    return config;
            }
            return default;
        }

        /// <summary>Once the computers ran: takes their changes back if one failed, then lets the contexts set the nodes up.</summary>
        internal void SetupNodes()
        {
            for (int i = _undoActions.Count - 1; Failed && i >= 0; i--)
            {
                _undoActions[i].Undo();
            }
            foreach (IRegionMissionSpawnContext context in _contexts)
            {
                (context as ISpawnSetupNode<RegionMissionSpawnContext>)?.SetupNodes(this);
            }
        }
    }
}

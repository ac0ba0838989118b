/*
 * Keeps a circuit line's serializable data and draws it. SetLineFromOutside stores the points,
 * width and colour in lineData, raises every point by settings.lineHeightInSimMode into
 * _floorPath, and feeds that path to the LineRenderer of a new CircuitLineRenderer. The injected
 * factory and settings must be present before that call.
 */
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    [System.Serializable]
    public class CircuitLineController
    {
        public class LineControllerFactory : PlaceholderFactory<Vector3, CircuitLineController> { }

        [Inject] private CircuitLineRenderer.CircuitLineRendererFactory rendererFactory;
        [Inject] private CircuitLinesInstaller.CircuitLineSettings settings;

        public LineData lineData = new LineData();

        /// <summary>
        /// Left out of XML serialization; it holds the raised copy of the points that gets drawn.
        /// </summary>
        [XmlIgnore] public Vector3[] _floorPath = new Vector3[0];

        public CircuitLineController() { }

        public CircuitLineController(Vector3 firstPoint)
        {
            lineData.floorPoints.Add(firstPoint);
        }

        public void SetLineFromOutside(Vector3[] points, float width, Color color)
        {
            // Replaces the whole list, dropping any point added by the other constructor.
            lineData.floorPoints = points.ToList();
            lineData.LineWidth = width;
            lineData.LineColor = color;
            // With a height of 0.1, the floor point (2, 0, 5) is drawn at (2, 0.1, 5).
            _floorPath = points.Select(point => point + Vector3.up * settings.lineHeightInSimMode).ToArray();

            LineRenderer line = rendererFactory.Create()._unityEngineLineRender;
            // TransformZ orients the line by its transform's Z axis instead of turning it toward
            // the camera.
            line.alignment = LineAlignment.TransformZ;
            line.material = settings.SimModeMaterial;
            line.positionCount = _floorPath.Length;
            line.SetPositions(_floorPath);
            line.startWidth = line.endWidth = width;
            Debug.Log($"[TrainingManager] Circuit line of {_floorPath.Length} points, {width} m wide, drawn {settings.lineHeightInSimMode} m above the floor");
        }
    }
}

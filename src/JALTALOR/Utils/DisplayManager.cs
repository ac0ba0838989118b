using UnityEngine;
using QP.UI;
using System.Xml.Serialization; 
using System;
using System.IO; 
using System.Collections.Generic;
using QP.PerformanceDebugger.Windows;



#if UNITY_EDITOR
using UnityEditor;
#endif
public class DisplayManager : BaseWindow
{
    Vector2 size = new Vector2(800, 850);
    protected override Vector2 WindowSize() { return size; } 

    protected override void PrintWindow()
    {
        OnGUI();
    }

    public List<DisplaySettings> displaySettings = new List<DisplaySettings>();
    public List<Camera> cameras = new List<Camera>();

    private string fileName = "CameraSettings";
    private Vector2 scrollPosition;

    [System.Serializable]
    public class DisplaySettings
    {
        public int displayId;
        public bool useCustomFrustum;
        public float frustumHorizontalOffset;
        public float frustumVerticalOffset;
        public string nameCamera;
        bool foldout;
        public bool Foldout
        {
            get => foldout; set => foldout = value;
        }
        public Vector2Int resolution = new Vector2Int(1920, 1080);
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public float horizontalFieldOfView = 60;
        public float verticalFieldOfView = 45;
        public float aspect = 1f;
        public Rect viewportRect = new Rect(0f, 0f, 1f, 1f);
    }


    private Vector3 tempPosition;
    private Vector3 tempRotation;
    private float tempAspect = 1f;
    public void UpdateCamerasAndSettings()
    {
         
        cameras.Clear();
        displaySettings.Clear();
        // Busca todas las cámaras existentes en la escena
        Camera[] allCameras = GameObject.FindObjectsOfType<Camera>();
        foreach (var cam in allCameras)
        {
            var panelSettings = new DisplaySettings
            {
                displayId = cam.targetDisplay,
                nameCamera = cam.name,
                resolution = new Vector2Int(cam.pixelWidth, cam.pixelHeight),
                position = cam.transform.localPosition,
                rotation = cam.transform.localRotation.eulerAngles,
                verticalFieldOfView = cam.fieldOfView,
                viewportRect = cam.rect,
                aspect = cam.aspect
            };
            displaySettings.Add(panelSettings);
            cameras.Add(cam);
        }
    }

    // Nueva función para exportar a XML
    private void ExportCameraSettingsToXML()
    {
        string path = Path.Combine(Application.dataPath, fileName + ".xml"); //Dentro de proyecto limpiable


        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<DisplaySettings>));
            using (StreamWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, displaySettings);
            }
            Debug.Log("Configuración de cámaras exportada a: " + path);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error al exportar configuración de cámaras a XML: " + ex.Message);
        }
#if UNITY_EDITOR // Opcional: Refrescar assets en editor
        AssetDatabase.Refresh();
#endif
    }
    GUIStyle foldoutStyle;
    bool Foldout(bool foldout, string content)
    {
        if (foldoutStyle == null)
        {
            foldoutStyle = new GUIStyle(GUI.skin.button);
            foldoutStyle.alignment = TextAnchor.MiddleLeft;
        }

        if (GUILayout.Button(content, foldoutStyle))
             foldout = !foldout;

        return foldout;
    }

    private void OnGUI()
    {

        // Scroll view para la interfaz
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(400), GUILayout.Height(600)); //ScrollView inicio
        GUILayout.BeginVertical("box");

        GUILayout.Label("Configuración de Cámaras");
        // Campo de texto para el nombre del archivo XML
        GUILayout.BeginHorizontal();
        GUILayout.Label("Nombre XML:"); // Texto anterior
        fileName = GUILayout.TextField(fileName, GUILayout.Width(200));

        if (GUILayout.Button("Exportar a XML", GUILayout.Width(200), GUILayout.Height(30)))
        {
            ExportCameraSettingsToXML();
        }
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Cargar Cámaras y Configuración"))
        {
            UpdateCamerasAndSettings();
        }

        // Muestra los controles para cada cámara
        for (int i = 0; i < displaySettings.Count; i++) //codigo inicio
        {
            displaySettings[i].Foldout = Foldout(displaySettings[i].Foldout, $"{cameras[i].name}");
            if (displaySettings[i].Foldout)
            {
                GUILayout.BeginVertical("box");
                GUILayout.Label($"Target Display {cameras[i].targetDisplay}");
                DrawResolution(i);
                DrawFOV(i);
                DrawAsimetricFrustum(i);
                DrawPosition(i);
                DrawRotation(i);
                DrawViewport(i);
                // Actualiza la cámara con los valores de los controles deslizantes
                UpdateCameraSettings(cameras[i], i);
                GUILayout.EndVertical();
            }
        }//codigo fin

        GUILayout.EndVertical();
        GUILayout.EndScrollView(); //Scroll view fin
    }

    private void DrawResolution(int i)
    {
        GUILayout.Label("Resolution Width Height");
        GUILayout.BeginHorizontal();
        displaySettings[i].resolution.x = ParseInt(GUILayout.TextField(displaySettings[i].resolution.x.ToString(), GUILayout.Width(100)), displaySettings[i].resolution.x);
        displaySettings[i].resolution.y = ParseInt(GUILayout.TextField(displaySettings[i].resolution.y.ToString(), GUILayout.Width(100)), displaySettings[i].resolution.y);
        GUILayout.EndHorizontal();
    }
    private static int ParseInt(string text, int fallback)
    {
        return int.TryParse(text, out int value) ? value : fallback;
    }
    private static float ParseFloat(string text, float fallback)
    {
        return float.TryParse(text, out float value) ? value : fallback;
    }
    private void DrawPosition(int i)
    {
        GUILayout.Label("Posición de la Cámara (X, Y, Z):");


        tempPosition = displaySettings[i].position;
        GUILayout.BeginHorizontal();
        GUILayout.Label("X "); // Texto anterior
        tempPosition.x = ParseFloat(GUILayout.TextField(tempPosition.x.ToString(), GUILayout.Width(100)), tempPosition.x);
        GUILayout.EndHorizontal();
        tempPosition.x = GUILayout.HorizontalSlider(tempPosition.x, -10, 10);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Y "); // Texto anterior
        tempPosition.y = ParseFloat(GUILayout.TextField(tempPosition.y.ToString(), GUILayout.Width(100)), tempPosition.y);
        GUILayout.EndHorizontal();
        tempPosition.y = GUILayout.HorizontalSlider(tempPosition.y, -10, 10);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Z "); // Texto anterior
        tempPosition.z = ParseFloat(GUILayout.TextField(tempPosition.z.ToString(), GUILayout.Width(100)), tempPosition.z);
        GUILayout.EndHorizontal();
        tempPosition.z = GUILayout.HorizontalSlider(tempPosition.z, -10, 10);
        displaySettings[i].position = tempPosition;
    }
    private void DrawRotation(int i)
    {
        GUILayout.Label("Rotación de la Cámara (X, Y, Z):");


        tempRotation = displaySettings[i].rotation;
        tempRotation.x = Mathf.DeltaAngle(0f, tempRotation.x);
        tempRotation.y = Mathf.DeltaAngle(0f, tempRotation.y);
        tempRotation.z = Mathf.DeltaAngle(0f, tempRotation.z);

        GUILayout.BeginHorizontal();
        GUILayout.Label("X"); // Texto anterior
        tempRotation.x = ParseFloat(GUILayout.TextField(tempRotation.x.ToString(), GUILayout.Width(100)), tempRotation.x);
        GUILayout.EndHorizontal();
        tempRotation.x = GUILayout.HorizontalSlider(tempRotation.x, -180, 180);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Y"); // Texto anterior
        tempRotation.y = ParseFloat(GUILayout.TextField(tempRotation.y.ToString(), GUILayout.Width(100)), tempRotation.y);
        GUILayout.EndHorizontal();
        tempRotation.y = GUILayout.HorizontalSlider(tempRotation.y, -180, 180);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Z"); // Texto anterior
        tempRotation.z = ParseFloat(GUILayout.TextField(tempRotation.z.ToString(), GUILayout.Width(100)), tempRotation.z);
        GUILayout.EndHorizontal();
        tempRotation.z = GUILayout.HorizontalSlider(tempRotation.z, -180, 180);

        displaySettings[i].rotation = tempRotation;
    }


    private void DrawFOV(int i)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Vertical (FOV):");
        string fovInputString = GUILayout.TextField(displaySettings[i].verticalFieldOfView.ToString(), GUILayout.Width(100));
        GUILayout.EndHorizontal();
        float newFovFromSlider = GUILayout.HorizontalSlider(displaySettings[i].verticalFieldOfView, 1, 179);

        float parsedFovFromInput;
        if (float.TryParse(fovInputString, out parsedFovFromInput) && parsedFovFromInput != displaySettings[i].verticalFieldOfView)
        {
            displaySettings[i].verticalFieldOfView = Mathf.Clamp(parsedFovFromInput, 1, 179);
            newFovFromSlider = displaySettings[i].verticalFieldOfView;
        }
        if (newFovFromSlider != displaySettings[i].verticalFieldOfView)
        {
            displaySettings[i].verticalFieldOfView = newFovFromSlider;
        }
        GUILayout.Label($"Horizontal (FOV): {displaySettings[i].horizontalFieldOfView}");
        tempAspect = displaySettings[i].aspect;
        GUILayout.BeginHorizontal();
        GUILayout.Label("Aspect "); // Texto anterior
        tempAspect = ParseFloat(GUILayout.TextField(tempAspect.ToString(), GUILayout.Width(100)), tempAspect);
        GUILayout.EndHorizontal();
        tempAspect = GUILayout.HorizontalSlider(tempAspect, -10f, 10f);
        displaySettings[i].aspect = tempAspect;
    }

    private void DrawAsimetricFrustum(int i)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Usar Asimetric Frustum:");
        displaySettings[i].useCustomFrustum = GUILayout.Toggle(displaySettings[i].useCustomFrustum, "");
        GUILayout.EndHorizontal();
        if (displaySettings[i].useCustomFrustum)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Horizontal Frustum:");
            string frustumHorizontalInput = GUILayout.TextField(displaySettings[i].frustumHorizontalOffset.ToString(), GUILayout.Width(100));
            GUILayout.EndHorizontal();
            float newFrustumHorizontalValueFromSlider = GUILayout.HorizontalSlider(displaySettings[i].frustumHorizontalOffset, -10, 10);

            float parsedFrustumHorizontalValue;
            if (float.TryParse(frustumHorizontalInput, out parsedFrustumHorizontalValue) && parsedFrustumHorizontalValue != displaySettings[i].frustumHorizontalOffset)
            {
                displaySettings[i].frustumHorizontalOffset = Mathf.Clamp(parsedFrustumHorizontalValue, -10, 10);
                newFrustumHorizontalValueFromSlider = displaySettings[i].frustumHorizontalOffset;
            }
            if (newFrustumHorizontalValueFromSlider != displaySettings[i].frustumHorizontalOffset)
            {
                displaySettings[i].frustumHorizontalOffset = newFrustumHorizontalValueFromSlider;
            }

            GUILayout.BeginHorizontal();
            GUILayout.Label("Vertical Frustum:");
            string frustumVerticalInput = GUILayout.TextField(displaySettings[i].frustumVerticalOffset.ToString(), GUILayout.Width(100));
            GUILayout.EndHorizontal();
            float newFrustumVerticalValueFromSlider = GUILayout.HorizontalSlider(displaySettings[i].frustumVerticalOffset, -10, 10);

            float parsedFrustumVerticalValue;
            if (float.TryParse(frustumVerticalInput, out parsedFrustumVerticalValue) && parsedFrustumVerticalValue != displaySettings[i].frustumVerticalOffset)
            {
                displaySettings[i].frustumVerticalOffset = Mathf.Clamp(parsedFrustumVerticalValue, -10, 10);
                newFrustumVerticalValueFromSlider = displaySettings[i].frustumVerticalOffset;
            }
            if (newFrustumVerticalValueFromSlider != displaySettings[i].frustumVerticalOffset)
            {
                displaySettings[i].frustumVerticalOffset = newFrustumVerticalValueFromSlider;
            }
        }
        if (GUILayout.Button("Resetear Asimetric Frustum"))
        {
            displaySettings[i].useCustomFrustum = false;
            displaySettings[i].frustumHorizontalOffset = 0;
            displaySettings[i].frustumVerticalOffset = 0;
            cameras[i].ResetProjectionMatrix();
        }
    }

    private void DrawViewport(int i)
    {
        GUILayout.Label("Viewport Rect");
        GUILayout.BeginHorizontal();
        GUILayout.Label("X "); // Texto anterior
        displaySettings[i].viewportRect.x = ParseFloat(GUILayout.TextField(displaySettings[i].viewportRect.x.ToString(), GUILayout.Width(100)), displaySettings[i].viewportRect.x);
        GUILayout.EndHorizontal();
        displaySettings[i].viewportRect.x = GUILayout.HorizontalSlider(displaySettings[i].viewportRect.x, -5, 5);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Y "); // Texto anterior
        displaySettings[i].viewportRect.y = ParseFloat(GUILayout.TextField(displaySettings[i].viewportRect.y.ToString(), GUILayout.Width(100)), displaySettings[i].viewportRect.y);
        GUILayout.EndHorizontal();
        displaySettings[i].viewportRect.y = GUILayout.HorizontalSlider(displaySettings[i].viewportRect.y, -5, 5);

        GUILayout.BeginHorizontal();
        GUILayout.Label("W "); // Texto anterior
        displaySettings[i].viewportRect.width = ParseFloat(GUILayout.TextField(displaySettings[i].viewportRect.width.ToString(), GUILayout.Width(100)), displaySettings[i].viewportRect.width);
        GUILayout.EndHorizontal();
        displaySettings[i].viewportRect.width = GUILayout.HorizontalSlider(displaySettings[i].viewportRect.width, -5, 5);

        GUILayout.BeginHorizontal();
        GUILayout.Label("H "); // Texto anterior
        displaySettings[i].viewportRect.height = ParseFloat(GUILayout.TextField(displaySettings[i].viewportRect.height.ToString(), GUILayout.Width(100)), displaySettings[i].viewportRect.height);
        GUILayout.EndHorizontal();
        displaySettings[i].viewportRect.height = GUILayout.HorizontalSlider(displaySettings[i].viewportRect.height, -5, 5);
    }

    private void UpdateCameraSettings(Camera cam, int index)
    {

        cam.transform.localPosition = displaySettings[index].position;
        cam.transform.localRotation = Quaternion.Euler(displaySettings[index].rotation);
        cam.rect = displaySettings[index].viewportRect;
        cam.aspect = displaySettings[index].aspect;

        // Calcular el horizontalFieldOfView a partir del verticalFieldOfView
        float verticalFovRad = displaySettings[index].verticalFieldOfView * Mathf.Deg2Rad; // Grados a radianes
        float horizontalFovRad = 2f * Mathf.Atan(Mathf.Tan(verticalFovRad / 2f) * cam.aspect);
        displaySettings[index].horizontalFieldOfView = horizontalFovRad * Mathf.Rad2Deg; // Radianes a grados
        cam.fieldOfView = displaySettings[index].verticalFieldOfView;
        if (displaySettings[index].useCustomFrustum)
            UpdateProjectionMatrix(cam, index);
    }







    private void UpdateProjectionMatrix(Camera camera, int index)
    {

        float fovY = camera.fieldOfView * Mathf.Deg2Rad;
        float frustumHeight = 2.0f * Mathf.Tan(fovY / 2f) * camera.nearClipPlane;
        float frustumWidth = frustumHeight * camera.aspect;

        float horzOffset = displaySettings[index].frustumHorizontalOffset * camera.nearClipPlane;
        float vertOffset = displaySettings[index].frustumVerticalOffset * camera.nearClipPlane;

        float left = -frustumWidth / 2f + horzOffset;
        float right = frustumWidth / 2f + horzOffset;
        float bottom = -frustumHeight / 2f + vertOffset;
        float top = frustumHeight / 2f + vertOffset;

        Matrix4x4 projMatrix = Matrix4x4.Frustum(left, right, bottom, top, camera.nearClipPlane, camera.farClipPlane);
        camera.projectionMatrix = projMatrix;
    }

}

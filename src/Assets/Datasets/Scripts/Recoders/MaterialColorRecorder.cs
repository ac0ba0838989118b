/*
 * Records material colours from the renderers listed in a MaterialColorDescriptor: the main colour
 * of the first renderer and, if there is a second renderer, its emission colour. A record is
 * written on the first frame and whenever either colour differs from the last pair seen. Each
 * record is an array with one slot per renderer.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class MaterialColorRecorder : ReplayBaseRecorder
	{
        private MaterialColorDescriptor _descriptor;

        private ReplayMultipleColorData value;

        private UnityEngine.Color previousColor;
        private UnityEngine.Color currentColor;
        private UnityEngine.Color previousEmissionColor;

        public override RecorderID ID
        {
            get { return RecorderID.MATERIAL_COLOR; }
        }

        protected override void WriteDefaultData()
        {
            // The renderer count written here also equals the length of every colour array written
            // later.
            Writer.Write((short)_descriptor.renderers.Length);
        }

        protected override void Init()
        {
            _descriptor = GetComponent<MaterialColorDescriptor>();
        }

        protected override void DoRecord()
        {
            // The array has one slot per renderer, but only slots 0 and 1 are filled; with three
            // renderers, slot 2 keeps the default Color value.
            UnityEngine.Color[] colors = new UnityEngine.Color[_descriptor.renderers.Length];
            colors[0] = _descriptor.renderers[0].material.GetColor("_Color");
            if (colors.Length > 1)
                colors[1] = _descriptor.renderers[1].material.GetColor("_EmissionColor");

            value = new ReplayMultipleColorData(colors);
            value.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || ColorChange();
        }

        private bool ColorChange()
        {
            currentColor = _descriptor.renderers[0].material.GetColor("_Color");
            // With a single renderer, the emission colour is taken as the previous value, so only
            // the main colour can trigger a change.
            UnityEngine.Color currentEmissionColor = _descriptor.renderers.Length > 1
                ? _descriptor.renderers[1].material.GetColor("_EmissionColor")
                : previousEmissionColor;

            // Both cached colours are updated together on a change, so the next comparison is
            // against this frame's pair.
            if (currentColor != previousColor || currentEmissionColor != previousEmissionColor)
            {
                previousColor = currentColor;
                previousEmissionColor = currentEmissionColor;
                return true;
            }

            return false;
        }

        public override bool ShouldAddRecorder()
        {
            MaterialColorDescriptor descriptor = GetComponent<MaterialColorDescriptor>();

            // An empty renderer list is rejected, because recording always reads renderer 0.
            return ObjectUtil.IsNotNull(descriptor) && descriptor.renderers.Length != 0;
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();

            // Samples at rate 1 with a 1 KB memory reservation.
            Rate = 1;
            MemoryReservationInKiloBytes = 1;
        }
    }
}

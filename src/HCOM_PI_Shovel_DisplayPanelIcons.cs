/*
 * Shows and hides the shovel's warning icons. Four icons follow telemetry: LockedThrottle,
 * InputsBlocked and FloatingMode are lit when true, and Belt is inverted so its icon is lit when
 * the value is false. Every other icon in the descriptor is switched off by DisplayIndicators and
 * is turned on only by ForceDisplayIndicators. InitDict registers the four telemetry icons with
 * AddSprite under their ids, and CheckValues, run from Update, sends their changes through
 * ApplyOnPanel or ApplyReverseOnPanel.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
	public class HCOM_PI_Shovel_DisplayPanelIcons : GenericPanelHandlerPI
	{
		#region private variables
		private HDES_PI_Shovel_DisplayPanelIcons _descriptor;
		/// <summary>
		/// bloqueoRPMMotor, hydraulicSistLock, operadorNoPresente and cazoFlotante hold the last
		/// value CheckValues forwarded; they start at 0, so an initial reading of 0 is not
		/// forwarded.
		/// </summary>
		private float bloqueoRPMMotor;
		private float ctrlAmortCazo;
		private float ctrlAmortCazoYellow;
		private float falloSistFrenosAuto;
		private float sistRegen;
		private float regenAutoOff;
		private float regenWarning;
		private float hydraulicSistLock;
		private float secondaryDirection;
		private float operadorNoPresente;
		private float autoOffBecauseTemp;
		private float autoExcavation;
		private float cazoFlotante;
		private float assistTipOff;
		#endregion
		
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descriptor = (HDES_PI_Shovel_DisplayPanelIcons) descriptor;
			base.InitializeComponent(screen, descriptor);
			Initialized = true;
		}
		
		/// <summary>
		/// Calls CheckValues every frame after base.Update, with no Initialized or key check.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			CheckValues();
		}
		
		/// <summary>
		/// Registers only the four telemetry-driven images, so the panel can find them by id.
		/// Descriptor entries that are null are skipped.
		/// </summary>
		protected override void InitDict()
		{
			if (_descriptor.bloqueoRPMMotor != null)
				AddSprite(TelemetryId.LockedThrottle, _descriptor.bloqueoRPMMotor);
			
			if (_descriptor.hydraulicSistLock != null)
				AddSprite(TelemetryId.InputsBlocked, _descriptor.hydraulicSistLock);
			
			if (_descriptor.operadorNoPresente != null)
				AddSprite(TelemetryId.Belt, _descriptor.operadorNoPresente);
			
			if (_descriptor.cazoFlotante != null)
				AddSprite(TelemetryId.FloatingMode, _descriptor.cazoFlotante);
		}
		
		/// <summary>
		/// The four telemetry icons take their visibility from GetValue&lt;bool&gt;, which is
		/// passed the state argument. Every other icon is hidden whatever state is.
		/// </summary>
		protected override void DisplayIndicators(bool state)
		{
			if (ObjectUtil.IsNotNull(_descriptor.bloqueoRPMMotor))
				SetActive(_descriptor.bloqueoRPMMotor, this.GetValue<bool>(TelemetryId.LockedThrottle, state));
			
			if (ObjectUtil.IsNotNull(_descriptor.controlAmortigüadorCazo))
				SetActive(_descriptor.controlAmortigüadorCazo, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.controlAmortigüadorCazoYellow))
				SetActive(_descriptor.controlAmortigüadorCazoYellow, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.falloSistFrenoAutom))
				SetActive(_descriptor.falloSistFrenoAutom, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.sistRegeneración))
				SetActive(_descriptor.sistRegeneración, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.regenAutoOff))
				SetActive(_descriptor.regenAutoOff, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.regenWarning))
				SetActive(_descriptor.regenWarning, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.hydraulicSistLock))
				SetActive(_descriptor.hydraulicSistLock, this.GetValue<bool>(TelemetryId.InputsBlocked, state));
			
			if (ObjectUtil.IsNotNull(_descriptor.secondaryDirection))
				SetActive(_descriptor.secondaryDirection, false);
			
			// Inverted: the icon shows when Belt reads false.
			if (ObjectUtil.IsNotNull(_descriptor.operadorNoPresente))
				SetActive(_descriptor.operadorNoPresente, !this.GetValue<bool>(TelemetryId.Belt, state));

			if (ObjectUtil.IsNotNull(_descriptor.autoOffBecauseTemp))
				SetActive(_descriptor.autoOffBecauseTemp, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.autoExcavation))
				SetActive(_descriptor.autoExcavation, false);
			
			if (ObjectUtil.IsNotNull(_descriptor.cazoFlotante))
				SetActive(_descriptor.cazoFlotante, this.GetValue<bool>(TelemetryId.FloatingMode, state));
			
			if (ObjectUtil.IsNotNull(_descriptor.assistTipOff))
				SetActive(_descriptor.assistTipOff, false);
		}

		/// <summary>
		/// Sets every icon that exists to state, including the ones DisplayIndicators always hides.
		/// </summary>
		protected override void ForceDisplayIndicators(bool state)
		{
			if (ObjectUtil.IsNotNull(_descriptor.bloqueoRPMMotor))
				SetActive(_descriptor.bloqueoRPMMotor, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.controlAmortigüadorCazo))
				SetActive(_descriptor.controlAmortigüadorCazo, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.controlAmortigüadorCazoYellow))
				SetActive(_descriptor.controlAmortigüadorCazoYellow, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.falloSistFrenoAutom))
				SetActive(_descriptor.falloSistFrenoAutom, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.sistRegeneración))
				SetActive(_descriptor.sistRegeneración, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.regenAutoOff))
				SetActive(_descriptor.regenAutoOff, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.regenWarning))
				SetActive(_descriptor.regenWarning, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.hydraulicSistLock))
				SetActive(_descriptor.hydraulicSistLock, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.secondaryDirection))
				SetActive(_descriptor.secondaryDirection, state);

			if (ObjectUtil.IsNotNull(_descriptor.operadorNoPresente))
				SetActive(_descriptor.operadorNoPresente, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.autoOffBecauseTemp))
				SetActive(_descriptor.autoOffBecauseTemp, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.autoExcavation))
				SetActive(_descriptor.autoExcavation, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.cazoFlotante))
				SetActive(_descriptor.cazoFlotante, state);
			
			if (ObjectUtil.IsNotNull(_descriptor.assistTipOff))
				SetActive(_descriptor.assistTipOff, state);
		}
		
		/// <summary>
		/// Each read is compared with its stored copy. When the descriptor image is null, the
		/// stored value is left unchanged and nothing is applied.
		/// </summary>
		private void CheckValues()
		{
			if (_telemetryService.TryGetValue(TelemetryId.LockedThrottle, out float bloqueoRPMMotor))
				if (_descriptor.bloqueoRPMMotor != null && bloqueoRPMMotor != this.bloqueoRPMMotor)
				{
					this.bloqueoRPMMotor = bloqueoRPMMotor;
					ApplyOnPanel(TelemetryId.LockedThrottle, this.bloqueoRPMMotor);
				}

			if (_telemetryService.TryGetValue(TelemetryId.InputsBlocked, out float hydraulicSistLock))
				if (_descriptor.hydraulicSistLock != null && hydraulicSistLock != this.hydraulicSistLock)
				{
					this.hydraulicSistLock = hydraulicSistLock;
					ApplyOnPanel(TelemetryId.InputsBlocked, this.hydraulicSistLock);
				}
				
			// Uses ApplyReverseOnPanel to match the inverted Belt logic in DisplayIndicators.
			if (_telemetryService.TryGetValue(TelemetryId.Belt, out float operadorNoPresente))
				if (_descriptor.operadorNoPresente != null && operadorNoPresente != this.operadorNoPresente)
				{
					this.operadorNoPresente = operadorNoPresente;
					ApplyReverseOnPanel(TelemetryId.Belt, this.operadorNoPresente);
				}
				
			if (_telemetryService.TryGetValue(TelemetryId.FloatingMode, out float cazoFlotante))
				if (_descriptor.cazoFlotante != null && cazoFlotante != this.cazoFlotante)
				{
					this.cazoFlotante = cazoFlotante;
					ApplyOnPanel(TelemetryId.FloatingMode, this.cazoFlotante);
				}
		}
		
	}
}

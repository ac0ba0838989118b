/*
 * Plays the boom/arm and bucket/swing hydraulic sounds for an excavator. It reads the controls
 * from the IExcavator and IExcavatorOpenableBucket components, or from IExcavatorAGX when
 * IExcavator is absent. Each frame while the engine runs, CheckExcavatorInputs copies the working
 * flags and inputs into fields. Two separate start/stop state machines then decide whether the arm
 * sound and the shovel sound start or stop. When the engine stops with either sound on, both are
 * stopped and SholveArm_Stop plays once.
 */
using VehicleDynamics;
using Zenject;
using UnityEngine;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorLoaderShovelAudioManager : BaseAudioManager
    {
        //Injected fields
        [Inject]
        private IVehicleService _vehicleService;

        private IExcavatorOpenableBucket _excavatorOpenableBucket;
        private IExcavator _excavator;

        private IExcavatorAGX _excavatorAGX;
        private IEngine _engine;

        private float _inactivityOffset = 0.2f;
        private float _lastVariationTime;

        private PlayingAudioId _currentArmEvent;
        /// <summary>
        /// True from the start of an arm sound until the arm or the engine stops; it keeps the
        /// sound from restarting every frame.
        /// </summary>
        private bool _armIsPlaying;

        private PlayingAudioId _currentShovelEvent;

        private bool _shovelIsPlaying;

        private bool _earthShovelPlaying;

        private GameObject _model3D;

        private bool _isBoomWorking;
        private bool _isArmWorking;
        private bool _isBucketWorking;
        private bool _isBucketOpeningWorking;
        private bool _isSwingWorking;
        /// <summary>
        /// Copied from the controls each frame; only their sign is used, and only at the moment a
        /// sound starts.
        /// </summary>
        private float _boomInput;
        private float _bucketInput;
        private float _frontBucketInput;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _excavatorOpenableBucket = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavatorOpenableBucket>();
            _excavator = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavator>();
            _excavatorAGX = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavatorAGX>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
           
            // _model3D is set only when an engine and one of the two bucket interfaces exist;
            // otherwise it stays null and the sounds are played on that null target.
            if(_engine.IsNotNull())
            {
                if (_excavatorOpenableBucket.IsNotNull() || _excavatorAGX.IsNotNull())
                {
                    _model3D = _vehicleService.MainVehicle.Model3D;
                }
            }

        }

        protected override void UpdateManager()
        {
            if (_engine.IsWorking())
            {
                CheckExcavatorInputs();
                bool armsAreWorking = _isBoomWorking || _isArmWorking;
                bool shovelIsWorking = _isBucketOpeningWorking || _isBucketWorking || _isSwingWorking;

                if (armsAreWorking)
                {
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent, true);
                        // The direction is fixed when the sound starts: a boom input of 0.4 gives
                        // Arm_Pull_On, while -0.4 or 0 gives Arm_Push_On, and a later reversal
                        // while the arm keeps working does not switch it.
                        _currentArmEvent = PlayEvent(_boomInput > 0 ? AudioConstants.Event.Arm_Pull_On
                                                         : AudioConstants.Event.Arm_Push_On, _model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent, true);
                    _armIsPlaying = false;
                }

                if (shovelIsWorking)
                {
                    if (!_shovelIsPlaying)
                    {
                        if(_currentShovelEvent.IsNotNull())
                        {
                            StopEvent(_currentShovelEvent, true);
                        }

                        // Pull is chosen when either bucket input is positive; for example, a
                        // bucket input of -0.3 with a front bucket input of 0.2 still plays
                        // Sholve_On_Pull.
                        _currentShovelEvent = PlayEvent(_bucketInput > 0 || _frontBucketInput > 0 ?
                                                        AudioConstants.Event.Sholve_On_Pull :
                                                        AudioConstants.Event.Sholve_On_Push, _model3D);
                        _shovelIsPlaying = true;
                    }

                }
                else
                {
                    if (_currentShovelEvent.IsNotNull())
                    {
                        StopEvent(_currentShovelEvent, true);
                    }
                    
                    _shovelIsPlaying = false;
                }
            }
            else if (_armIsPlaying || _shovelIsPlaying)
            {
                // This branch is reached only on the first frame the engine is off with a sound
                // still flagged, because both flags are cleared below; SholveArm_Stop therefore
                // plays once per stop.
                StopEvent(ref _currentArmEvent, true);
                if (_currentShovelEvent.IsNotNull())
                {
                    StopEvent(_currentShovelEvent, true);
                }
                PlayEvent(AudioConstants.Event.SholveArm_Stop, _model3D);
                _armIsPlaying = false;
                _shovelIsPlaying = false;
            }
        }

        private void CheckExcavatorInputs()
        {
            if (_excavator.IsNotNull())
            {
                // IExcavator is preferred; this branch also reads _excavatorOpenableBucket, so it
                // expects that component to be present alongside IExcavator.
                _isBoomWorking = _excavator.IsBoomWorking();
                _isArmWorking = _excavator.IsArmWorking();
                _isBucketWorking = _excavator.IsBucketWorking();
                _isBucketOpeningWorking = _excavatorOpenableBucket.IsBucketOpeningWorking();
                _isSwingWorking = _excavator.IsSwingWorking();

                _boomInput = _excavator.GetBoomInput();
                _bucketInput = _excavator.GetBucketInput();
                _frontBucketInput = _excavatorOpenableBucket.GetFrontBucketInput();
            }
            else if(_excavatorAGX.IsNotNull())
            {                
                // The AGX branch does not set _isBucketOpeningWorking or _frontBucketInput, so
                // they keep whatever values they last had, false and 0 if never set.
                _isBoomWorking = _excavatorAGX.IsBoomActive;
                _isArmWorking = _excavatorAGX.IsStickActive;
                _isBucketWorking = _excavatorAGX.IsBucketActive;
                _isSwingWorking = _excavatorAGX.IsSwingActive;

                _boomInput = _excavatorAGX.NormalizedBoomSpeedCmd;
                _bucketInput = _excavatorAGX.NormalizedBucketSpeedCmd;
            }
        }

        private bool HasValue(float value)
        {
            // True for any non-zero value, and false for 0 and for NaN, since every comparison
            // with NaN is false.
            return value > 0 || value < 0;
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using TELRATEC.APB.Game.Behaviour;
using TELRATEC.APB.Game.Effects;

namespace TELRATEC.APB.Game
{
    //Inputs
    #region InputController

    #region Enums

    /// <summary>
    /// A comprehensive enum that describes all PhysicalInputControllers (PSController, X360Controller, WiiController, etc)
    /// 
    /// Names are C#-friendly versions of variables defined in each controller's APBController class
    /// 
    /// A: PSController..A, 360Controller..A, WiiController..A, Using the cross
    /// B: PSController..B, 360Controller..B, WiiController..B
    /// C: PSController..C, 360Controller..C, WiiController..C
    /// X: PSController..Box, 360Controller..X, WiiController..1
    /// Y: PSController..Triangle, 360Controller..Y, WiiController..2
    /// Z: WiiController..Z
    /// Start: PSController..Options, 360Controller..Start
    /// Select: PSController..Share, 360Controller..Back
    /// Home: PSController..PS, 360Controller..Guide, WiiController..Home
    /// ShoulderLeft: PSController..L1, 360Controller..LB, WiiController..LDefault, Using Dolphin
    /// ShoulderRight: PSController..R1, 360Controller..RB, WiiController..RDefault, Using Dolphin
    ///	TriggerLeft: PSController..L2, 360Controller..LT, WiiController..LDefaultValue
    ///	TriggerRight: PSController..R2, 360Controller..RT, WiiController..RDefaultValue
    ///	StickLeftClick: PSController..L3, 360Controller..LS, WiiController..StickRLabelDefault, Using Dolphin
    ///	StickRightClick: PSController..R3, 360Controller..RS, WiiController..StickRLabelDefault, Using Dolphin
    ///	Plus: WiiController..Plus
    ///	Minus: WiiController..Minus
    ///	Circle: PSController..Circle
    ///	Square: PSController..Square
    ///	Triangle: PSController..Triangle
    ///	Back: PSController..Triangle, WiiController..B, Using Dolphin
    ///	One: PSController..Box, WiiController..1, Using Dolphin
    ///	Two: PSController..Triangle, WiiController..2, Using Dolphin
    ///	DPadUp: PSController..DPad.AxisY, 360Controller..DpadY, WiiController..Up
    ///	DPadDown: PSController..DPad.AxisY, 360Controller..DpadY, WiiController..Down
    ///	DPadLeft: PSController..DPad.AxisX, 360Controller..DpadX, WiiController..Left
    ///	DPadRight: PSController..DPad.AxisX, 360Controller..DpadX, WiiController..Right
    ///	StickLeftHorizontal: PSController..Left.AxisX, 360Controller..LeftJoystickX, WiiController..StickLX
    ///	StickLeftVertical: PSController..Left.AxisY, 360Controller..LeftJoystickY, WiiController..StickLY
    ///	StickRightHorizontal: PSController..Right.AxisX, 360Controller..RightJoystickX, WiiController..StickRX
    ///	StickRightVertical: PSController..Right.AxisY, 360Controller..RightJoystickY, WiiController..StickRY
    ///	StickNunchukHorizontal: WiiController..StickNX
    ///	StickNunchukVertical: WiiController..StickNY
    /// </summary>
    public enum PhysicalInputCode
    {
        A,
        B,
        C,
        X,
        Y,
        Z,
        Start,
        Select,
        Home,
        ShoulderLeft,
        ShoulderRight,
        TriggerLeft,
        TriggerRight,
        StickLeftClick,
        StickRightClick,
        Plus,
        Minus,
        Circle,
        Square,
        Triangle,
        Back,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Eleven,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        DPadHorizontal,
        DPadVertical,
        StickLeftHorizontal,
        StickLeftVertical,
        StickRightHorizontal,
        StickRightVertical,
        StickNunchukHorizontal,
        StickNunchukVertical,
        PrimaryClick,
        SecondaryClick,
        TertiaryClick,
        VerticalScroll
    };

    /// <summary>
    /// Describes an in-game purpose for a PhysicalInputController
    /// </summary>
    public enum InputCodes
    {
        ActionPrimary,
        ActionSecondary,
        ActionTertiary,
        ActionQuaternary,
        ActionMoveHorizontal,
        ActionMoveVertical,
        ActionStart,
        ActionSelect
    };



    #endregion

    /// <summary>
    /// Handlers are kept per input code in dictionaries that listeners add to and remove from
    /// directly.
    /// </summary>
    public interface IInputController
    {
        float GetValue(InputCodes code);

        Dictionary<InputCodes, Action<InputCodes, float>> Changed { get; set; }
        Dictionary<InputCodes, Action<InputCodes>> Pressed { get; set; }
        Dictionary<InputCodes, Action<InputCodes>> Released { get; set; }

        List<PhysicalInputController> PhysicalControllers { get; set; }

    }
    #endregion

    #region Encounter
    public interface IEncounter
    {
        void activateEncounter();
        void deactivateEncounter();
        bool checkVictoryCondition();
    }
    #endregion

    #region Behaviour
    public interface IBehaviour
    {
        void parseEvent(object source, GameEvent message);
        void parseMessage(string message);
        void parseParam(string name, object[] parameters);
        void callFunction(string name, params object[] parameters);

        /// <summary>
        /// isRepeating defaults to false, so a scheduled action runs once unless asked otherwise.
        /// </summary>
        void scheduleCallback(System.Action action, float time, bool isRepeating = false);
        void descheduleCallback(System.Action action);
    }
    #endregion

    #region Score
    public interface IScore
    {
        int Score { get; set; }

        void addScore(int value);
        void reportScore();
    }
    #endregion

    #region Health
    public interface IHealth
    {
        event EventHandler<GameEvent> EntityHealthChange;
        event EventHandler<GameEvent> EntityDeath;

        int Hearts { get; set; }
        int HeartsMax { get; set; }

        void addHearts(int value);
    }
    #endregion

    #region Motor
    public interface IMotor
    {
        event System.Action MotorCycle;

        float speed { get; set; }
        Vector2 direction { get; set; }
        Vector2 acceleration { get; set; }
        bool train { get; set; }

        void Pause();
        void Stop();
        void Play();

        /// <summary>
        /// By default a node is removed once within 2 units of the target and the callback fires; a
        /// speed of 0 is the default.
        /// </summary>
        MoveNode MoveTo(Vector2 targetLocation, float nodeSpeed = 0, float distanceForCallback = 2, bool removeOnCallback = true, System.Action callback = null);

        void ClearMoveNodes();
        void RemoveMoveNode(MoveNode MoveNode);

        List<MoveNode> GetNodeList();
    }
    #endregion

    #region Damage
    public interface IDamageDealer
    {
        int strength { get; set; }
        string damageType { get; set; }

        IDamageReceiver damageReceiver { get; }

    }

    public interface IDamageReceiver
    {
        void applyDamage(IDamageDealer damage);

        void applyHandshake(IDamageDealer damage);

        /// <summary>
        /// Cooldowns are counted in frames.
        /// </summary>
        int frameCooldown { get; set; }
        int startCooldown { get; set; }
        bool invulnerable { get; set; }
    }
    #endregion

    #region Gun
    public interface IAmmo
    {
        int ammoCount { get; set; }
        /// <summary>
        /// When infinite is set, ammoCount need not limit firing.
        /// </summary>
        bool infinite { get; set; }

        string ammoType { get; }
    }

    public interface IWeapon
    {
        bool WeaponActive { get; set; }
        IAmmo CurrentAmmo { get; set; }
        int DamageMod { get; set; }

        List<string> Tags { get; }

        void Fire();
    }
    #endregion

    #region gunManager
    public interface IWeaponManager
    {

        List<IWeapon> weaponList{ get; }
        List<IWeapon> activeWeaponList{ get; }

        List<IAmmo> ammoList { get; }

        void FireActive();

        void ActivateAll();
        void DeactivateAll();

        void ActivateWeapon(IWeapon weap);
        void ActivateWeaponList(List<IWeapon> weapons);

        void DeactivateWeapon(IWeapon weap);
        void DeactivateWeaponList(List<IWeapon> weapons);

        /// <summary>
        /// Fires only weapons carrying the given tag, as the boss does with "acid".
        /// </summary>
        void FireTagged(string tag);
    }
    #endregion
}

using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace TELRATEC.APB.Game
{
    /**
    The core GameObject movement system. This simple Behaviour takes in a movement and speed value, and applies that effect on
    a GameObject through rigid.velocity. Setting movement and speed with Motor functions adjusts the two actual Behaviour variables
    given through the inspector - this should help us to better differentiate code from inspector calls.
    **/
    [RequireComponent(typeof(Rigidbody2D))]
    [AddComponentMenu("APB/Motor Scripts/Base Motor")]
    public class Motor : EntityMonoBehaviour, IMotor
    {
        public enum MoveType { Classic, Player }
        public bool boardTrainOnStart;
        public MoveType movementType;
        public event System.Action MotorCycle;

        /// <summary>
        /// the direction of movement for this entity.
        /// </summary>
        public Vector2 direction
        {
            get { return _direction; }
            set
            {
                // Stored normalized, so the magnitude of a direction never affects speed; only
                // speed does.
                _direction = value.normalized;
                setMovement();
            }
        }

        /// <summary>
        /// the flat speed of movement for this entity.
        /// </summary>
        public float speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                // Only the property clamps to the speed limit; SetSpeed bypasses this clamp.
                if (_speed > _speedlimit) _speed = _speedlimit;
                setMovement();
            }
        }

        /// <summary>
        /// acceleration applies on top of the direction and speed of an entity's movement.
        /// this is meant to make a piece of movement greater as time continues.
        /// </summary>
        /// 
        #region acceleration
        public Vector2 acceleration
        {
            get { return _acceleration; }
            set { _acceleration = value; }
        }
        #endregion

        public bool rotateByDirection = true;

        /// <summary>
        /// if true, this game object is parented to the train
        /// </summary>
        public bool train
        {
            get
            {
                // An object with no parent is not on the train.
                if (transform.parent != null && transform.parent.tag == "Train") return true;
                return false;
            }
            set
            {
                if (value)
                {
                    // Throws if no object tagged "Train" exists in the scene.
                    transform.parent = GameObject.FindGameObjectWithTag("Train").transform;
                }
                else
                {
                    transform.parent = null;
                }
            }
        }


        #region Variables

        private float _speedlimit = 1000;

        [SerializeField]
        private float _speed;

        [SerializeField]
        private Vector2 _direction = Vector2.zero;

        [SerializeField]
        private Vector2 _acceleration = Vector2.zero;

        private Vector2 movement = Vector2.zero;

        private List<MoveNode> NodeList = new List<MoveNode>();

        private bool motorActive = false;

        private Rigidbody2D rigid
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        #endregion

        #region movement

        private void ClassicMove()
        {
            // Acceleration accumulates into movement each physics step, so Classic movement keeps
            // growing, e.g. acceleration (0,1) adds 1 to movement every second.
            movement += _acceleration * Time.fixedDeltaTime;

            // Velocity is added to, not set; FixedUpdate zeroes it first so each step starts from
            // zero.
            rigid.velocity += movement;
        }

        private void PlayerMove()
        {
            // Player movement ignores acceleration entirely.
            rigid.velocity += movement;
        }

        private void NodeMove()
        {
            // Callbacks run before cleanup so a node that reaches its target gets its callback on
            // the same step it is removed.
            if(NodeList.Count > 0)
            {
                NodeCallbacks();
                NodeCleanup();
                foreach(MoveNode node in NodeList)
                {
                    ProcessNodeMove(node);
                }
            }
        }

        private void ProcessNodeMove(MoveNode data)
        {
            var position = (Vector2)transform.position;
            var direction  = data.targetLocation - position;
            // Each remaining node adds its own pull, so several nodes sum their velocities rather
            // than taking turns.
            rigid.velocity += direction.normalized * data.nodeSpeed;
        }

        private void NodeCleanup()
        {
            // Nodes with removeOnCallback false stay and keep pulling toward the target, which
            // keeps calling their callback every step while in range.
            var NodesToRemove = NodeList.Where(x => x.removeOnCallback && (x.targetLocation - (Vector2)transform.position).magnitude < x.distanceForCallback).ToList();
            foreach(MoveNode remNode in NodesToRemove)
            {
                NodeList.Remove(remNode);
            }
        }

        private void NodeCallbacks()
        {
            // Uses strict less-than: at exactly distanceForCallback the node is not yet considered
            // reached.
            var NodesToCall = NodeList.Where(x => (x.targetLocation - (Vector2)transform.position).magnitude < x.distanceForCallback).ToList();
            foreach (MoveNode remNode in NodesToCall)
            {
                if(remNode.callback != null)
                {
                    remNode.callback();
                }
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// Sets the direction of this motor and refreshes it's movement.
        /// </summary>
        /// <param name="newDirection"> Value will be normalized and set on this motor. </param>
        public void SetDirection(Vector2 newDirection)
        {
            _direction = newDirection.normalized;
            setMovement();
        }

        /// <summary>
        /// Sets the speed of this motor and refreshes its movement.
        /// </summary>
        /// <param name="newSpeed"> Value set on this motor, no value restrictions are placed on this value. </param>
        public void SetSpeed(float newSpeed)
        {
            // No speed limit is applied here, unlike the speed property.
            _speed = newSpeed;
            setMovement();
        }

        /// <summary>
        /// Refreshes the movement vector of this motor
        /// </summary>
        private void setMovement()
        {
            // Rebuilt from scratch, which discards any acceleration gathered by ClassicMove so
            // far.
            movement.Set(direction.x, direction.y);
            movement.Scale(new Vector2(speed, speed));
            if (rotateByDirection)
                setRotation();
        }

        /// <summary>
        /// Sets rotation of the gameObject hosting this motor.
        /// Only called when rotateByDirection is true.
        /// </summary>
        private void setRotation()
        {
            // Subtracts 90 degrees so the sprite's up axis, not its right axis, points along the
            // direction; a zero direction gives an angle of -90.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
            Quaternion angleAxis = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = angleAxis;
        }

        /// <summary>
        /// Clears the velocity of this motor.
        /// </summary>
        private void ClearVelocity()
        {
            rigid.velocity = Vector2.zero;
        }

        #endregion

        #region monobehaviour

        private void Start()
        {
            // Movement is computed from the serialized direction and speed before the handlers are
            // attached.
            setMovement();
            if (boardTrainOnStart == true)
            {
                train = true;
            }

            // Subscribed only once in Start; changing movementType later has no effect.
            if (movementType == MoveType.Classic) { MotorCycle += ClassicMove; }
            else { MotorCycle += PlayerMove; }
            
            MotorCycle += NodeMove;

            Play();
        }

        private void FixedUpdate()
        {
            // Velocity is reset every physics step, so when paused or stopped the body stands
            // still and outside forces do not carry over.
            ClearVelocity();
            if (MotorCycle != null && motorActive == true)
            {
                MotorCycle();
            }
            
        }
        #endregion

        #region IMotor

        /// <summary>
        /// Pauses the Motor's Actions
        /// </summary>
        public void Pause()
        {
            motorActive = false;
        }

        /// <summary>
        /// Plays the motor's actions
        /// </summary>
        public void Play()
        {
            motorActive = true;
        }

        /// <summary>
        /// stops the motor's actions
        /// </summary>
        public void Stop()
        {
            // Stop also recomputes movement, clearing accumulated acceleration, while Pause keeps
            // it.
            rigid.velocity = Vector2.zero;
            motorActive = false;
            setMovement();
        }

        /// <summary>
        /// moves this entity to the specified location, after removing all other nodes from the entity.
        /// if no custom speed is provided, movement towards this will use the speed of this entiy's motor.
        /// </summary>
        /// <param name="targetlocation"> 2d target location to move to </param>
        /// <param name="nodeSpeed"> speed of this entity to use while it is moving to the node. </param>
        /// <param name="callbackDistance"> distance to the target that the callback should be invoked. </param>
        /// <param name="removeOnCallback"> if true, this node will remove itself from the motor cycle when the entity is within 
        /// callbackDistance of the location</param>
        public MoveNode MoveTo(Vector2 targetLocation, float nodeSpeed = 0f, float callbackDistance = 2f, bool removeOnCallback = true, System.Action callback = null)
        {
            var NSpeed = nodeSpeed;
            // A nodeSpeed of zero falls back to this motor's speed, so an explicit zero speed
            // cannot be requested. Despite the summary, existing nodes are not removed.
            if (NSpeed == 0) NSpeed = motor.speed;
            MoveNode Node = new MoveNode();
            Node.distanceForCallback = callbackDistance;
            Node.nodeSpeed = NSpeed;
            Node.removeOnCallback = removeOnCallback;
            Node.targetLocation = targetLocation;
            Node.callback = callback;
            NodeList.Add(Node);
            return Node;
        }

        /// <summary>
        /// clears all move nodes on this motor.
        /// </summary>
        public void ClearMoveNodes()
        {
            NodeList.Clear();
        }

        /// <summary>
        /// removes the input node from the motor's movement
        /// </summary>
        /// <param name="MoveNode"></param>
        public void RemoveMoveNode(MoveNode MoveNode)
        {
            NodeList.Remove(MoveNode);
        }

        /// <summary>
        /// gets a full list of all the MoveNodes on this entity.
        /// </summary>
        /// <returns></returns>
        public List<MoveNode> GetNodeList()
        {
            // Returns the live list, so callers that change it change the motor's nodes directly.
            return NodeList;
        }

        #endregion

    }
}

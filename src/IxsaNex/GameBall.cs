/*
 * A pooled, Lua-exposed base for the balls on the field. Create picks a pooled prefab from the
 * type, the shot flag and the first dress, and hides a ball that has a lifetime until its first
 * Move. Move shows the ball and changes its scale, tweening over 0.5 s when it is on screen and
 * setting the scale at once when it is not. Destroy returns the object to the pool after a short
 * scheduled delay. Subclasses override Init, Move and DestroyGameObject, and the
 * separate-animation hooks are empty here.
 */
using DG.Tweening;
using UnityEngine;

namespace IxsaNex
{
    [SLua.CustomLuaClass]
    public class GameBall : MonoBehaviour
    {
        /// <summary>
        /// The float times are smoothing durations. The int values are the delays that Destroy
        /// gives the scheduler, with the split values used for faster, split-off movement.
        /// </summary>
        protected const float desiredTime = 0.2f;
        protected const float splitTime = 0.1f;
        const int desiredMs = 200;
        const int splitMs = 100;

        /// <summary>
        /// This is the last scale applied by Move. A value of 0 means the ball was spawned hidden
        /// and has not been shown yet.
        /// </summary>
        protected float scale = 0.01f;

        public float smoothTime = desiredTime;

        /// <summary>
        /// The ball counts as visible when its position lies inside the camera view, widened by 0.6
        /// of its scale so that a ball half off screen still counts.
        /// </summary>
        public bool visible
        {
            get
            {
                return GetScreenRect(scale * 0.6f).Contains(transform.position);
            }
        }

        /// <summary>
        /// orthographicSize is half the view height, and half the width follows from the screen
        /// aspect. Example: with size 10, b 0.6 and a 1920x1080 screen, the half height is 10.6 and
        /// the half width is about 18.84, so the rect spans 37.69 by 21.2 around the camera.
        /// </summary>
        private static Rect GetScreenRect(float b = 0)
        {
            float screenHeight = Camera.main.orthographicSize + b;
            float screenWidth = screenHeight * Screen.width / Screen.height;
            float cameraX = Camera.main.transform.position.x;
            float cameraY = Camera.main.transform.position.y;
            return new Rect(cameraX - screenWidth, cameraY - screenHeight, screenWidth + screenWidth, screenHeight + screenHeight);
        }

        /// <summary>
        /// The type picks the prefab. Type 0 that is not a shot is a star, and type 2 is a whoose
        /// ball. Otherwise a non-null dress1 gives a dressed PlayerBall for type 1 and a FoodBall
        /// for any other type. A shot without dress1 then always becomes a baozi ball, and anything
        /// still unset falls back to a plain colored ball.
        /// </summary>
        public static GameBall Create(int type, bool showArrow, string userName, string leagueId, string dress1, string dress2, string dress3, int colorId, float lifeTime, bool isShot = false)
        {
            GameBall ball = null;
            if (type == 0 && !isShot)
            {
                ball = ResCache.SpawnStar();
            }
            else if (type == 2)
            {
                ball = PoolManager.Spawn<WhooseBall>(ResCache.WhoosePrefab);
            }
            else
            {
                if (dress1 != null)
                {
                    if (type == 1)
                    {
                        ball = ResCache.SpawnDress<PlayerBall>(dress1);
                    }
                    else
                    {
                        ball = ResCache.SpawnDress<FoodBall>(dress1);
                    }
                }
            }

            if (isShot && dress1 == null)
            {
                ball = ResCache.SpawnBaozi(colorId);
            }

            if (ball == null)
            {
                ball = ResCache.SpawnBall(colorId);
            }

            // A non-negative lifeTime spawns the ball inactive with scale 0, and the next Move
            // call activates it and grows it in.
            if (lifeTime >= 0)
            {
                ball.gameObject.SetActive(false);
                ball.scale = 0;
            }
            else
            {
                ball.gameObject.SetActive(true);
            }
            // Only type 1 gets the detailed Init with the player data. Every other type gets the
            // empty-argument Init, which FoodBall uses to start gliding.
            if (type == 1)
            {
                ball.Init(showArrow, userName, leagueId, dress1, dress2, dress3, lifeTime);
            }
            else
            {
                ball.Init();
            }
            return ball;
        }

        protected virtual void Init(bool showArrow, string userName, string leagueId, string dress1, string dress2, string dress3, float lifeTime)
        {

        }

        protected virtual void Init()
        {

        }

        /// <summary>
        /// The delay is 100 when the target moves at split smoothing or faster, and 200 otherwise
        /// or when no target is given. DestroyGameObject then runs from the scheduler.
        /// </summary>
        public void Destroy(GameBall target = null)
        {
            int ms = desiredMs;
            if (target != null && target.smoothTime <= splitTime)
            {
                ms = splitMs;
            }
            Spark.Scheduler.Timeout(DestroyGameObject, ms);
        }


        /// <summary>
        /// Nothing happens if the world is already torn down. Killing tweens first stops a running
        /// scale tween from acting on the pooled object.
        /// </summary>
        protected virtual void DestroyGameObject()
        {
            if (GameWorld.instance == null || gameObject == null)
            {
                return;
            }
            transform.DOKill(false);
            PoolManager.Unspawn(gameObject);
        }

        /// <summary>
        /// Example: with scale 0 and the ball on screen, the ball is shown at 0.01 and tweens to
        /// scaler over splitTime * 5 = 0.5 s. A changed scale on screen tweens from the current
        /// size, and off screen the scale is set at once. An equal scale does nothing. Position is
        /// not handled here.
        /// </summary>
        public virtual void Move(float posX, float posY, float sortOrder, float scaler, float angle, bool showLight, bool isSeparate)
        {
            if (scale == 0)
            {
                gameObject.SetActive(true);
                if (visible)
                {
                    transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    transform.DOScale(new Vector3(scaler, scaler, scaler), splitTime * 5f);
                }
                else
                {
                    transform.localScale = new Vector3(scaler, scaler, scaler);
                }
            }
            else if (scale != scaler)
            {
                if (visible)
                {
                    transform.DOScale(new Vector3(scaler, scaler, scaler), splitTime * 5f);
                }
                else
                {
                    transform.localScale = new Vector3(scaler, scaler, scaler);
                }
            }
            scale = scaler;
        }

        /// <summary>
        /// Both separate-animation hooks do nothing in the base class.
        /// </summary>
        public virtual void PlaySaparateBackAnim(float size)
        {

        }

        public virtual void PlaySaparateFrontAnim(float size)
        {

        }
    }
}

/*
 * PlayMaker action that writes an FsmFloat into a UISprite's alpha. OnEnter finds the owner
 * target, caches its UISprite and applies the value once. It finishes unless everyFrame is set; in
 * that case OnUpdate reapplies the value each frame so a changing variable is tracked.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("NGUI")]
    [Tooltip("Sets the text of a Ngui Label")]
	public class NguiSpriteSetAlpha : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UISprite))]
        [Tooltip("The GameObject on which there is a UILabel")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Repeat every frame while the state is active. Useful to change the text over time")]
        public bool everyFrame;
		
		public FsmFloat alpha;

        /// <summary>
        /// Set only in OnEnter. A failed lookup finishes the action before SetAlpha runs, so
        /// OnUpdate only runs with this already assigned.
        /// </summary>
        private UISprite _sprite;


        public override void Reset()
        {
            gameObject = null;
			alpha = null;
		}

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                LogWarning("no gameObject");
                Finish();
                return;
            }

            _sprite = go.GetComponent<UISprite>();
            if (_sprite == null)
            {
                LogWarning("no UILabel");
                Finish();
                return;
            }

			SetAlpha ();
            if (!everyFrame)
            {
                Finish();
            }
        }

		public override void OnUpdate ()
		{
			SetAlpha();
		}

		void SetAlpha()
		{
			_sprite.alpha = alpha.Value;
        }
    }
}

/*
 * PlayMaker action that copies an FsmFloat into the alpha of a UISprite on the owner target.
 * OnEnter caches the sprite and applies the value once, then finishes unless everyFrame is set.
 * With everyFrame set, OnUpdate repeats the write each frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("NGUI")]
    [Tooltip("Sets the text of a Ngui Label")]
	public class RendererSetColour : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UISprite))]
        [Tooltip("The GameObject on which there is a UILabel")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Repeat every frame while the state is active. Useful to change the text over time")]
        public bool everyFrame;
		
		public FsmFloat alpha;

        private UISprite _sprite;



        public override void Reset()
        {
            gameObject = null;
			alpha = null;
		}

        public override void OnEnter()
        {
            // A missing target or a missing UISprite logs a warning and finishes the action before
            // any alpha is written.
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

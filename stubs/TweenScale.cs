// Stand-in for the tween asset: TweenScale is a component with nothing of its own (it draws nothing), and DOTween is only a name.
using UnityEngine;

public class TweenScale : MonoBehaviour { }

namespace DG.Tweening
{
	public class DOTween { }
}

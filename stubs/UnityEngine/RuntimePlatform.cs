// Stand-in for Unity's engine (UnityEngine): the RuntimePlatform enum. Not Unity's code.
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
}

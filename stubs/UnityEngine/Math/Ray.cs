// Stand-in for Unity's engine (UnityEngine): Ray, an origin and a unit direction. Not Unity's code.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get { return _origin; } set { _origin = value; } }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

        public override string ToString()
        {
            return "Origin: " + _origin.ToString() + ", Dir: " + _direction.ToString();
        }
    }
}

// Stand-in for Unity's Standard Assets scripts: the game only switches them on and off.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
}

public class CharacterMotor : MonoBehaviour
{
}

public class GrayscaleEffect : MonoBehaviour
{
}

public class Bloom : MonoBehaviour
{
}

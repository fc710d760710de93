// Stand-in for the Photon Voice components and the transform sync component on the cars: they
// hold their settings; with one client in process there is no audio to send or receive.
public class PhotonVoiceRecorder : UnityEngine.MonoBehaviour
{
    public bool Transmit;
    public bool Detect;
}

public class PhotonVoiceSpeaker : UnityEngine.MonoBehaviour
{
}

public class PhotonTransformView : UnityEngine.MonoBehaviour
{
}

// Stand-in for the brainCloud wrapper (global namespace, as the game calls it): universal sign-in
// with a stored profile id, kept in memory for the run.
using BrainCloud;

public class BrainCloudWrapper
{
    static readonly BrainCloudWrapper instance = new BrainCloudWrapper();
    static string storedProfileId = "";

    public static void Initialize() { }
    public static BrainCloudWrapper GetInstance() { return instance; }
    public static BrainCloudClient GetBC() { return BrainCloudClient.Instance; }

    internal static void ResetStored() { storedProfileId = ""; }

    public void ResetStoredProfileId() { storedProfileId = ""; }

    // Signs in (creating the profile when forceCreate) and stores the profile id; a stored id of
    // another profile fails with 40207, a wrong password with 40307.
    public void AuthenticateUniversal(string userId, string password, bool forceCreate, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
    {
        BrainCloudClient.Send("AuthenticateUniversal", p =>
        {
            var data = Server.AuthenticateUniversal(userId, password, forceCreate, storedProfileId);
            storedProfileId = (string)data["profileId"];
            return data;
        }, success, failure, cbObject, true);
    }
}

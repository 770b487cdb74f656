// Stand-in for Amazon.CognitoIdentity (AWS Cognito sign-in): hands out the local DynamoDB server's credentials.
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
    /// <summary>
    /// Real Cognito exchanges the identity pool id for temporary keys; the local server (dynalite)
    /// accepts any signed request, so this signs with a fixed local key pair.
    /// </summary>
    public class CognitoAWSCredentials : BasicAWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
            : base("local", "local")
        {
        }
    }
}

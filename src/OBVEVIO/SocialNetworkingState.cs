/*
 * The values are set explicitly from 0 to 4, so reordering the members does not change them.
 */
using UnityEngine;

namespace OBVEVIO
{
    // SNSログイン進捗状況
    public enum SocialNetworkingState
    {
        LOGOUT = 0,
        LOGIN = 1,
        LOGIN_PROCESS = 2,
        LOGOUT_PROCESS = 3,
        POST_REQUEST = 4,
    }
}

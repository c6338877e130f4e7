/*
 * Declares the result contract: every result exposes the Status it finished with.
 */
using Google.Developers;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Com.Google.Android.Gms.Common.Api.Status getStatus();
    }
}

/*
 * A generic callback that receives a finished result, with R restricted to types that implement
 * Result.
 */
using Google.Developers;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}

// Stand-in for Steamworks.NET: CallResult<T> (answered on SteamAPI.RunCallbacks) and Callback<T>.
namespace Steamworks
{
    internal interface ICallResult
    {
        void Dispatch(object result, bool ioFailure);
    }

    public sealed class CallResult<T> : ICallResult where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate _func;
        private SteamAPICall_t _call = SteamAPICall_t.Invalid;

        public CallResult(APIDispatchDelegate func = null)
        {
            _func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                _func = func;
            }

            lock (SteamStandIn.Gate)
            {
                // Only one call is outstanding per CallResult: setting a new one drops the old.
                SteamStandIn.Unregister(_call, this);
                _call = hAPICall;
                SteamStandIn.Register(hAPICall, this);
            }
        }

        void ICallResult.Dispatch(object result, bool ioFailure)
        {
            _call = SteamAPICall_t.Invalid;
            _func?.Invoke((T)result, ioFailure);
        }
    }

    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate _func;

        private Callback(DispatchDelegate func)
        {
            _func = func;
        }

        // The stand-in Steam has no overlay or other broadcast events, so nothing is ever posted.
        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}

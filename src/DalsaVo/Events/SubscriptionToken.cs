/*
 * A disposable subscription handle identified by a fresh Guid. Disposing it passes the token to
 * the unsubscribe callback given at construction, and equality and hashing use only the Guid, so a
 * token equals only itself.
 */
using System;

namespace DalsaVo.Events
{
    public class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable
    {
        private readonly Guid _token;
        private Action<SubscriptionToken> _unsubscribeAction;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction)
        {
            _unsubscribeAction = unsubscribeAction;
            _token = Guid.NewGuid();
        }

        public virtual void Dispose()
        {
            // Clearing the callback after the first run makes any later Dispose call do nothing,
            // so the callback never runs twice.
            if (_unsubscribeAction != null)
            {
                _unsubscribeAction(this);
                _unsubscribeAction = null;
            }

            GC.SuppressFinalize(this);
        }
        public bool Equals(SubscriptionToken other)
        {
            if (other == null)
            {
                return false;
            }

            // The Guids are compared by value through object.Equals.
            return Equals(_token, other._token);
        }

        public override bool Equals(object obj)
        {
            // A reference match short-circuits; any other object, including a non-token, falls to
            // the typed comparison, which returns false for null.
            return this == obj || Equals(obj as SubscriptionToken);
        }
        public override int GetHashCode()
        {
            return _token.GetHashCode();
        }
    }
}

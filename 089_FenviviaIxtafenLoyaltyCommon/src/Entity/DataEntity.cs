/*
 * Entities get change tracking switched on through the PropertyChangeTracker base. The loading
 * flag is false unless the caller passes it to the second constructor.
 */
using ChangeTracker = Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker;

namespace Fenvivia.Ixtafen.Loyalty.Common.Entity {
    public class DataEntity : Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker.PropertyChangeTracker {
        public DataEntity() : base(ChangeTracker.OnOffSwitch.On, false) { }
        public DataEntity(bool isLoading) : base(ChangeTracker.OnOffSwitch.On, isLoading) { }
    }
}

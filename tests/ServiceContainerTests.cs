/*
 * Checks ServiceContainer's lookup: a service is found only under the type it was bound as, and
 * AllServices lists services in binding order, also when filtered by interface.
 */
using System.Linq;
using Xunit;

public class ServiceContainerTests
{
    class Both : IInitializeable, IUpdateable
    {
        public void Initialize() { }
        public void UnInitialize() { }
        public void Update() { }
    }

    class UpdateOnly : IUpdateable
    {
        public void Update() { }
    }

    [Fact]
    public void ServicesAreFoundByTheirBoundTypeAndListedInBindingOrder()
    {
        ServiceContainer container = new ServiceContainer();
        IServiceLocator locator = container;
        Both both = new Both();
        UpdateOnly update = new UpdateOnly();
        locator.BindService<Both>(both);
        locator.BindService<IUpdateable>(update);

        Assert.Same(both, container.GetService(typeof(Both)));
        Assert.Same(update, container.GetService(typeof(IUpdateable)));
        // UpdateOnly was bound as IUpdateable, so asking for its concrete type finds nothing.
        Assert.Null(container.GetService(typeof(UpdateOnly)));
        // Client starts the IInitializeable services and ticks the IUpdateable ones in this order.
        Assert.Equal(new object[] { both, update }, container.AllServices.ToArray());
        // Both also implements IUpdateable, so the filter keeps both services, still in binding
        // order.
        Assert.Equal(new object[] { both, update }, container.AllServices.OfType<IUpdateable>().ToArray());
    }
}

// Stand-in for the JaldaRix backend (not the real one): answers the route's error shape while a test has the store failing.
using JaldaRix.Api.Data;

namespace JaldaRix.Api.Web
{
    public sealed class FaultFilter : IEndpointFilter
    {
        private readonly Shape _shape;

        public FaultFilter(Shape shape)
        {
            _shape = shape;
        }

        public async ValueTask<object> InvokeAsync(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
        {
            var store = context.HttpContext.RequestServices.GetRequiredService<Store>();
            return store.Fault ? Reply.Fault(_shape) : await next(context);
        }
    }
}

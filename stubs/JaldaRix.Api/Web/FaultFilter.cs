// Stand-in for the JaldaRix backend (not the real one): answers the route's error shape while a test has the store failing, and "" for a text route while it has it blank.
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
            if (store.Fault)
                return Reply.Fault(_shape);
            var reply = await next(context);
            return store.Blank && _shape == Shape.Text ? Reply.Ok : reply;
        }
    }
}

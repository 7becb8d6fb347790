// Stand-in for the JaldaRix backend (not the real one): maps a route together with the error shape its caller reads.
namespace JaldaRix.Api.Web
{
    public static class ShapedRoutes
    {
        public static RouteHandlerBuilder GetList(this RouteGroupBuilder api, string pattern, Delegate handler) =>
            api.MapGet(pattern, handler).AddEndpointFilter(new FaultFilter(Shape.List));

        public static RouteHandlerBuilder GetObject(this RouteGroupBuilder api, string pattern, Delegate handler) =>
            api.MapGet(pattern, handler).AddEndpointFilter(new FaultFilter(Shape.Object));

        public static RouteHandlerBuilder GetText(this RouteGroupBuilder api, string pattern, Delegate handler) =>
            api.MapGet(pattern, handler).AddEndpointFilter(new FaultFilter(Shape.Text));

        public static RouteHandlerBuilder PostObject(this RouteGroupBuilder api, string pattern, Delegate handler) =>
            api.MapPost(pattern, handler).AddEndpointFilter(new FaultFilter(Shape.Object));

        public static RouteHandlerBuilder PostText(this RouteGroupBuilder api, string pattern, Delegate handler) =>
            api.MapPost(pattern, handler).AddEndpointFilter(new FaultFilter(Shape.Text));
    }
}

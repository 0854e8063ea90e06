// A small replacement for AutoMapper 4's static API, written from this project's callers: the
// fluent map configuration (ForMember with Ignore/MapFrom, Include, ConvertUsing) and the type
// converter interface with its ResolutionContext.
using System;
using System.Linq.Expressions;

namespace AutoMapper
{
    public interface IMappingExpression<TSource, TDestination>
    {
        /// <summary>
        /// Configures one destination member, named by a member access on the destination
        /// (a cast to a derived destination type is allowed, as in ((Derived)d).Member).
        /// </summary>
        IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember,
            Action<IMemberConfigurationExpression<TSource>> memberOptions);

        /// <summary>
        /// Sends values of the derived source type to the derived map, which inherits this map's
        /// member options.
        /// </summary>
        IMappingExpression<TSource, TDestination> Include<TOtherSource, TOtherDestination>()
            where TOtherSource : TSource
            where TOtherDestination : TDestination;

        /// <summary>
        /// This stub takes only a converter instance, unlike AutoMapper, which also accepts a Func
        /// or a converter type argument.
        /// </summary>
        void ConvertUsing(ITypeConverter<TSource, TDestination> converter);
    }

    /// <summary>
    /// Only Ignore and MapFrom are offered in this stub, unlike AutoMapper, whose member options
    /// also include ResolveUsing, UseValue and Condition.
    /// </summary>
    public interface IMemberConfigurationExpression<TSource>
    {
        void Ignore();

        void MapFrom<TMember>(Func<TSource, TMember> sourceMember);
    }

    public interface ITypeConverter<TSource, TDestination>
    {
        TDestination Convert(ResolutionContext context);
    }

    /// <summary>
    /// This stub carries only the source value, unlike AutoMapper's ResolutionContext, which also
    /// gives the destination value and the source and destination types.
    /// </summary>
    public class ResolutionContext
    {
        public ResolutionContext(object sourceValue)
        {
            SourceValue = sourceValue;
        }

        public object SourceValue { get; private set; }
    }

    internal class MappingExpression<TSource, TDestination> : IMappingExpression<TSource, TDestination>
    {
        private readonly TypeMap _map;
        private readonly object _sync;

        public MappingExpression(TypeMap map, object sync)
        {
            _map = map;
            _sync = sync;
        }

        public IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember,
            Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            Expression body = destinationMember.Body;
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                body = ((UnaryExpression)body).Operand;
            var member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression must name a member of the destination: " + destinationMember, "destinationMember");

            var options = new MemberConfiguration();
            memberOptions(options);
            lock (_sync)
            {
                _map.Members[member.Member.Name] = options.Options;
            }
            return this;
        }

        public IMappingExpression<TSource, TDestination> Include<TOtherSource, TOtherDestination>()
            where TOtherSource : TSource
            where TOtherDestination : TDestination
        {
            var pair = Tuple.Create(typeof(TOtherSource), typeof(TOtherDestination));
            lock (_sync)
            {
                if (!_map.Includes.Contains(pair))
                    _map.Includes.Add(pair);
            }
            return this;
        }

        public void ConvertUsing(ITypeConverter<TSource, TDestination> converter)
        {
            lock (_sync)
            {
                _map.Converter = context => converter.Convert(context);
            }
        }

        private class MemberConfiguration : IMemberConfigurationExpression<TSource>
        {
            public readonly MemberOptions Options = new MemberOptions();

            public void Ignore()
            {
                Options.Ignored = true;
                Options.MapFrom = null;
            }

            public void MapFrom<TMember>(Func<TSource, TMember> sourceMember)
            {
                Options.Ignored = false;
                Options.MapFrom = source => sourceMember((TSource)source);
            }
        }
    }
}

/*
 * Decorator wraps another Component, set through SetComponent, and forwards Operation to it; the
 * concrete decorators run that forwarding before anything of their own. Since a decorator is
 * itself a Component, decorators can be chained.
 */
namespace Obnoza.FC.Pattern.Struct
{
    abstract class Component
    {
        public abstract void Operation();
    }

    class ConcreteComponent : Component
    {
        public override void Operation()
        { }
    }

    class Decorator : Component
    {
        protected Component component;

        public void SetComponent(Component c)
        {
            component = c;
        }

        public override void Operation()
        {
            // With no component set, Operation does nothing instead of throwing.
            if (component != null)
            {
                component.Operation();
            }
        }
    }

    class ConcreteDecoratorA : Decorator
    {
        private string addedState;
        public override void Operation()
        {
            base.Operation();
            addedState = "new state";
        }
    }

    class ConcreteDecoratorB : Decorator
    {
        public override void Operation()
        {
            base.Operation();
        }

        void AddedBehavior()
        { }
    }
}

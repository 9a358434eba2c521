public enum AnimDirection { left, right }

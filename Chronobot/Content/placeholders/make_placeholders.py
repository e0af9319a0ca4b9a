#!/usr/bin/env python3
"""Writes the placeholder PNGs in this folder (they are committed; run again only to change them).

The game's art is missing, so each texture the code loads is one of these blank images, built by
Content.mgcb under the texture's name (/build:placeholders/X.png;images/Name.png). Each is sized
for where the code draws it; backgrounds and frames are dark, sprites light. Every PNG carries a
tEXt "Comment" saying what it is. Plain zlib/struct, no PIL.
"""
import os
import struct
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))

# MainMenu button bounds (x, y, w, h) from MainMenu.cs: Start, Load, Tutorial, Exit.
MENU_BUTTONS = {"Start": (32, 503, 88, 66), "Load": (120, 503, 124, 66),
                "Tutorial": (244, 503, 105, 66), "Exit": (690, 503, 83, 66)}


def png(name, w, h, pixel, comment):
    """pixel(x, y) -> (r, g, b, a)."""
    raw = bytearray()
    for y in range(h):
        raw.append(0)
        for x in range(w):
            raw.extend(pixel(x, y))

    def chunk(kind, data):
        return (struct.pack(">I", len(data)) + kind + data
                + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF))

    data = (b"\x89PNG\r\n\x1a\n"
            + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
            + chunk(b"tEXt", b"Comment\0Chronobot placeholder: " + comment.encode("ascii"))
            + chunk(b"IDAT", zlib.compress(bytes(raw), 9))
            + chunk(b"IEND", b""))
    with open(os.path.join(HERE, name), "wb") as f:
        f.write(data)


def solid(name, w, h, rgba, comment):
    png(name, w, h, lambda x, y: rgba, comment)


def inside(x, y, rect):
    rx, ry, rw, rh = rect
    return rx <= x < rx + rw and ry <= y < ry + rh


DARK = (22, 26, 36, 255)
CLEAR = (0, 0, 0, 0)

# Full-screen frames (800x600, the design space every screen is drawn in).
solid("dark800x600.png", 800, 600, DARK,
      "dark full-screen background or frame (level backgrounds, Esc menu, message box)")
solid("black800x600.png", 800, 600, (0, 0, 0, 255),
      "black full-screen dimmer; the code tints it translucent")
# The buttons touch each other, so the frame draws them inset by 3 px to keep them apart.
INSET = [(x + 3, y + 3, w - 6, h - 6) for x, y, w, h in MENU_BUTTONS.values()]
png("menuFrame800x600.png", 800, 600,
    lambda x, y: (60, 70, 95, 255) if any(inside(x, y, r) for r in INSET) else DARK,
    "main menu frame: dark, with the Start, Load, Tutorial and Exit button areas a little lighter")
for label, rect in MENU_BUTTONS.items():
    png("menu%sOverlay800x600.png" % label, 800, 600,
        lambda x, y, r=rect: (255, 255, 255, 110) if inside(x, y, r) else CLEAR,
        "main menu hover overlay, drawn over the whole screen: transparent except a light "
        "translucent %s button" % label)

# Panels and buttons.
solid("panel1200x200.png", 1200, 200, (45, 55, 75, 255),
      "win or loss panel; drawn at x=-400, y=225 so it spans the screen")
solid("buttonNS150x40.png", 150, 40, (110, 120, 140, 255), "button, not selected")
solid("buttonS150x40.png", 150, 40, (210, 225, 255, 255), "button, selected (under the mouse)")
solid("bombNS115.png", 115, 115, (110, 120, 140, 255), "bomb selector button, not selected")
solid("bombS115.png", 115, 115, (210, 225, 255, 255), "bomb selector button, selected")
solid("bombInactive115.png", 115, 115, (50, 52, 58, 255), "bomb selector button, disabled")

# Sprites (light, so a level can be seen on the dark background).
solid("tile60.png", 60, 60, (190, 185, 160, 255), "path tile; drawn at 0.66 scale, 40 px")
solid("robot256.png", 256, 256, (235, 240, 250, 255), "Chronobot; drawn scaled to 80 px")
solid("light64.png", 64, 64, (200, 205, 215, 255), "small robot part (propeller)")
solid("light16.png", 16, 16, (255, 255, 255, 255), "cursor, waypoint dot, debris, blinking light")
solid("mine24.png", 24, 24, (240, 210, 80, 255), "bomb or decoy; drawn at 24 px")
png("circle128.png", 128, 128,
    lambda x, y: (255, 255, 255, 255) if (x - 63.5) ** 2 + (y - 63.5) ** 2 <= 64 ** 2 else CLEAR,
    "white disc on transparent: a bomb's blast range, drawn additive and scaled")
solid("rubble64.png", 64, 64, (120, 95, 70, 255), "rubble left by a blast; scaled to 70 px")
solid("spawnArrow30.png", 30, 30, (230, 120, 40, 255), "spawn point arrow; drawn at 1.32 scale")
solid("spawnLight24.png", 24, 24, (255, 240, 150, 255), "spawn point light; drawn at 0.66 scale")
png("puff32.png", 32, 32,
    lambda x, y: (255, 255, 255, 255) if (x - 15.5) ** 2 + (y - 15.5) ** 2 <= 16 ** 2 else CLEAR,
    "white disc on transparent: a fire, smoke or flash particle, drawn additive and tinted")
solid("tank64.png", 64, 64, (225, 85, 70, 255), "enemy tank body; drawn scaled to one tile")
solid("turret200x40.png", 200, 40, (120, 30, 30, 255), "tank turret; drawn at 0.1 scale, 20x4 px")
solid("base30.png", 30, 30, (90, 200, 120, 255), "the player's base; drawn at 30 px")

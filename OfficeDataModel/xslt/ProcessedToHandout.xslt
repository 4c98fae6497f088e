<?xml version="1.0" encoding="utf-8"?>
<!-- The handout: one page, each slide's picture (from the preferred graphic format, if published)
     followed by its text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<xsl:variable name="OnePage" select="true()"/>
	<!-- no link to this format itself (Word passes the outline's own folder) -->
	<xsl:variable name="HandoutDirectory" select="''"/>

	<xsl:template match="/">
		<xsl:call-template name="page">
			<xsl:with-param name="title" select="concat($DocTitle, ' - ', $STR_handout_version)"/>
		</xsl:call-template>
	</xsl:template>

	<xsl:template name="page-content">
		<h1><xsl:value-of select="$STR_handout_version"/></h1>
		<xsl:for-each select="$Units">
			<xsl:variable name="name"><xsl:apply-templates select="." mode="page-name"/></xsl:variable>
			<div class="handoutslide" id="{$name}">
				<h2><xsl:apply-templates select="." mode="page-title"/></h2>
				<xsl:if test="$GraphicsDirectory != '' and self::Slide">
					<p class="slideimage"><img src="../{$GraphicsDirectory}/{$name}.png" alt="{concat($STR_image_of_slide, ' ', @SlideNum)}"/></p>
				</xsl:if>
				<xsl:call-template name="unit-content">
					<xsl:with-param name="unit" select="."/>
					<xsl:with-param name="heading" select="'h3'"/>
				</xsl:call-template>
			</div>
		</xsl:for-each>
	</xsl:template>
</xsl:stylesheet>
